/*
 * A plain field bag for one box; FrmChainDownNew.Pack sets all five fields before saving it.
 */
namespace PaintingPC.Model
{
    /// <summary>
    /// 包装箱(tb_PaintBox)
    /// </summary>
    public class PaintBoxModel
    {
        public string ID;
        public string boxNum;
        public string partNo;
        public int PackCount;
        public int flag;
    }
}
