/*
 * Offers a two-step pick. On load, every car type becomes a label in panelType; clicking a type
 * highlights it and fills panelColor with that type's colours; clicking a colour stores it in the
 * static FrmQuality.ColorName and closes the form. A caller reads ColorName after the form closes,
 * and closing without a colour click leaves the previous value in place.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Tools;

namespace PaintingPC
{
    /// <summary>
    /// 手动切换颜色：先选车型，再选颜色。选中的颜色写入 FrmQuality.ColorName。
    /// </summary>
    public class FrmChangeColor : Form
    {
        private System.Windows.Forms.Label labTypeTitle;
        private System.Windows.Forms.Label labColorTitle;
        private System.Windows.Forms.Panel panelType;
        private System.Windows.Forms.Panel panelColor;

        private System.ComponentModel.IContainer components = null;

        IClsFunc func = new Function();

        public FrmChangeColor()
        {
            InitializeComponent();
        }

        private void FrmChangeColor_Load(object sender, EventArgs e)
        {
            try
            {
                func.IInitPanel(panelType, 180, 80, Function.GetCarTypeAll(), "Type", "Type", labType_Click);
            }
            catch (Exception ex)
            {
                MessageBox.Show("网络故障，请联系网络管理员");
                LogHelper.WriteErrLogBase(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 车型选择：列出该车型的颜色
        /// </summary>
        private void labType_Click(object sender, EventArgs e)
        {
            Label lab = (Label)sender;
            // Every type label is reset to blue before the clicked one turns chartreuse, so only
            // the current choice stays highlighted.
            foreach (Control ctr in panelType.Controls)
            {
                ctr.BackColor = System.Drawing.Color.Blue;
            }
            lab.BackColor = System.Drawing.Color.Chartreuse;
            // Text and Tag both come from the Type column, so the Tag is exactly the type passed
            // to GetColorByType.
            func.IInitPanel(panelColor, 180, 80, Function.GetColorByType(lab.Tag.ToString()), "Color", "Color", labColor_Click);
        }

        /// <summary>
        /// 颜色选择：记录颜色并关闭
        /// </summary>
        private void labColor_Click(object sender, EventArgs e)
        {
            Label lab = (Label)sender;
            FrmQuality.ColorName = lab.Tag.ToString();
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.labTypeTitle = new System.Windows.Forms.Label();
            this.labColorTitle = new System.Windows.Forms.Label();
            this.panelType = new System.Windows.Forms.Panel();
            this.panelColor = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // labTypeTitle
            // 
            this.labTypeTitle.BackColor = System.Drawing.Color.Lime;
            this.labTypeTitle.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTypeTitle.Location = new System.Drawing.Point(12, 9);
            this.labTypeTitle.Name = "labTypeTitle";
            this.labTypeTitle.Size = new System.Drawing.Size(570, 50);
            this.labTypeTitle.TabIndex = 0;
            this.labTypeTitle.Text = "车型";
            this.labTypeTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labColorTitle
            // 
            this.labColorTitle.BackColor = System.Drawing.Color.Lime;
            this.labColorTitle.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labColorTitle.Location = new System.Drawing.Point(600, 9);
            this.labColorTitle.Name = "labColorTitle";
            this.labColorTitle.Size = new System.Drawing.Size(570, 50);
            this.labColorTitle.TabIndex = 1;
            this.labColorTitle.Text = "颜色";
            this.labColorTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelType
            // 
            this.panelType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelType.Location = new System.Drawing.Point(12, 70);
            this.panelType.Name = "panelType";
            this.panelType.Size = new System.Drawing.Size(570, 600);
            this.panelType.TabIndex = 2;
            // 
            // panelColor
            // 
            this.panelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelColor.Location = new System.Drawing.Point(600, 70);
            this.panelColor.Name = "panelColor";
            this.panelColor.Size = new System.Drawing.Size(570, 600);
            this.panelColor.TabIndex = 3;
            // 
            // FrmChangeColor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 682);
            this.Controls.Add(this.panelColor);
            this.Controls.Add(this.panelType);
            this.Controls.Add(this.labColorTitle);
            this.Controls.Add(this.labTypeTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmChangeColor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "手动切换颜色";
            this.Load += new System.EventHandler(this.FrmChangeColor_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
