namespace SpectrumBarView
{
    partial class SpectrumBarView
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                m_textFont.Dispose();
                m_textBrush.Dispose();
                m_textFormat.Dispose();
                m_gridPen.Dispose();
                m_barPen.Dispose();
                m_cursorBrush.Dispose();
                m_cursorHLinePen.Dispose();
                m_cursorTextFormat.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SpectrumBarView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Name = "SpectrumBarView";
            this.Size = new System.Drawing.Size(119, 216);
            this.Load += new System.EventHandler(this.SpectrumBarView_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
