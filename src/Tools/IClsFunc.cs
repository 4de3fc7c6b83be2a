using System;
using System.Data;
using System.Windows.Forms;

namespace Tools
{
    /// <summary>
    /// 界面公共方法接口
    /// </summary>
    public interface IClsFunc
    {
        /// <summary>
        /// 按数据源在容器中生成标签
        /// </summary>
        Panel IInitPanel(Panel BackgroundPanel, int LabelSizeW, int LabelSizeH, DataTable dataSouce, string LabelTextCol, string LabelTagCol, EventHandler LabelClick);
    }
}
