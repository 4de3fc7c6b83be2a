/*
 * Holds one inspection record as public fields with no behaviour or checks; every field, counts
 * and times included, is a string, so callers convert values themselves.
 */
namespace PaintingPC.Model
{
    /// <summary>
    /// 质检结果(tb_InspectResult)
    /// </summary>
    public class InspectModel
    {
        public string barcode;
        public string side;
        public string position;
        public string stationNo;
        public string workClass;
        public string inspectResult;
        public string damnPosition;
        public string defectID;
        public string reason;
        public string productInfo;
        public string productOption;
        public string InspectTimes;
        public string remark1;
        public string remark2;
        public string remark3;
        public string CarType;
        public string AddMan;
    }
}
