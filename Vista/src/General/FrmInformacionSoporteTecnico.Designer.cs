namespace Vista.General
{
    partial class FrmInformacionSoporteTecnico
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
            this.pbSoporte = new System.Windows.Forms.PictureBox();
            this.lblTitulo = new System.Windows.Forms.Label();
            this.lblContacto = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pbSoporte
            // 
            this.pbSoporte.Image = global::Vista.Properties.Resources.soporte32X32;
            this.pbSoporte.Location = new System.Drawing.Point(20, 20);
            this.pbSoporte.Name = "pbSoporte";
            this.pbSoporte.Size = new System.Drawing.Size(32, 32);
            // 
            // lblTitulo
            // 
            this.lblTitulo.AutoSize = true;
            this.lblTitulo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblTitulo.Location = new System.Drawing.Point(64, 26);
            this.lblTitulo.Name = "lblTitulo";
            this.lblTitulo.Text = "Soporte técnico";
            // 
            // lblContacto
            // 
            this.lblContacto.AutoSize = true;
            this.lblContacto.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblContacto.Location = new System.Drawing.Point(64, 64);
            this.lblContacto.Name = "lblContacto";
            this.lblContacto.Text = "Teléfono: 0990000000\r\nCorreo electrónico: info@vendor.example\r\nwww.vendor.example";
            // 
            // FrmInformacionSoporteTecnico
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.ClientSize = new System.Drawing.Size(400, 150);
            this.Controls.Add(this.pbSoporte);
            this.Controls.Add(this.lblTitulo);
            this.Controls.Add(this.lblContacto);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmInformacionSoporteTecnico";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Soporte";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pbSoporte;
        private System.Windows.Forms.Label lblTitulo;
        private System.Windows.Forms.Label lblContacto;
    }
}
