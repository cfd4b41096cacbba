namespace Vista.General
{
    partial class FrmPublicidad
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.wbPublicidad = new System.Windows.Forms.WebBrowser();
            this.btnCerrar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // wbPublicidad
            // 
            this.wbPublicidad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbPublicidad.Name = "wbPublicidad";
            this.wbPublicidad.ScriptErrorsSuppressed = true;
            // 
            // btnCerrar
            // 
            this.btnCerrar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCerrar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnCerrar.Name = "btnCerrar";
            this.btnCerrar.Size = new System.Drawing.Size(900, 30);
            this.btnCerrar.Text = "Cerrar";
            // 
            // FrmPublicidad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.CancelButton = this.btnCerrar;
            this.Controls.Add(this.wbPublicidad);
            this.Controls.Add(this.btnCerrar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPublicidad";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Publicidad";
            this.Load += new System.EventHandler(this.FrmPublicidad_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.WebBrowser wbPublicidad;
        private System.Windows.Forms.Button btnCerrar;
    }
}
