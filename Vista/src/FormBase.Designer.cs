namespace Vista
{
    partial class FormBase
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBase));
            gLabel.cBlendItems cBlendItems1 = new gLabel.cBlendItems();
            gLabel.cBlendItems cBlendItems2 = new gLabel.cBlendItems();
            this.ssNotificaciones = new System.Windows.Forms.StatusStrip();
            this.scPrincipal = new System.Windows.Forms.SplitContainer();
            this.glblPublicidad = new gLabel.gLabel();
            this.lblContactoPublicidad = new System.Windows.Forms.Label();
            this.lblNotificacionObligacion = new System.Windows.Forms.Label();
            this.lnkLblPagina = new System.Windows.Forms.LinkLabel();
            this.lblContacto = new System.Windows.Forms.Label();
            this.glblEmpresa = new gLabel.gLabel();
            this.ntfyObligacionesPendientes = new System.Windows.Forms.NotifyIcon(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.scPrincipal)).BeginInit();
            this.scPrincipal.Panel1.SuspendLayout();
            this.scPrincipal.Panel2.SuspendLayout();
            this.scPrincipal.SuspendLayout();
            this.SuspendLayout();
            // 
            // ssNotificaciones
            // 
            this.ssNotificaciones.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.ssNotificaciones.Location = new System.Drawing.Point(0, 520);
            this.ssNotificaciones.Name = "ssNotificaciones";
            this.ssNotificaciones.Size = new System.Drawing.Size(1020, 22);
            this.ssNotificaciones.TabIndex = 0;
            this.ssNotificaciones.Text = "statusStrip1";
            // 
            // scPrincipal
            // 
            this.scPrincipal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scPrincipal.Location = new System.Drawing.Point(0, 0);
            this.scPrincipal.Name = "scPrincipal";
            // 
            // scPrincipal.Panel1
            // 
            this.scPrincipal.Panel1.AutoScroll = true;
            this.scPrincipal.Panel1.BackColor = System.Drawing.Color.AliceBlue;
            this.scPrincipal.Panel1.Controls.Add(this.glblPublicidad);
            this.scPrincipal.Panel1.Controls.Add(this.lblContactoPublicidad);
            // 
            // scPrincipal.Panel2
            // 
            this.scPrincipal.Panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("scPrincipal.Panel2.BackgroundImage")));
            this.scPrincipal.Panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.scPrincipal.Panel2.Controls.Add(this.lblNotificacionObligacion);
            this.scPrincipal.Panel2.Controls.Add(this.lnkLblPagina);
            this.scPrincipal.Panel2.Controls.Add(this.lblContacto);
            this.scPrincipal.Panel2.Controls.Add(this.glblEmpresa);
            this.scPrincipal.Size = new System.Drawing.Size(1020, 520);
            this.scPrincipal.SplitterDistance = 339;
            this.scPrincipal.TabIndex = 49;
            this.scPrincipal.Visible = false;
            // 
            // glblPublicidad
            // 
            this.glblPublicidad.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.glblPublicidad.BackColor = System.Drawing.Color.Transparent;
            this.glblPublicidad.Feather = 255;
            this.glblPublicidad.FeatherState = false;
            this.glblPublicidad.Font = new System.Drawing.Font("Verdana", 20F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.glblPublicidad.ForeColor = System.Drawing.Color.White;
            cBlendItems1.iColor = new System.Drawing.Color[] {
        System.Drawing.Color.AliceBlue,
        System.Drawing.Color.RoyalBlue,
        System.Drawing.Color.Black};
            cBlendItems1.iPoint = new float[] {
        0F,
        0.5F,
        1F};
            this.glblPublicidad.ForeColorBlend = cBlendItems1;
            this.glblPublicidad.Glow = 10;
            this.glblPublicidad.GlowColor = System.Drawing.Color.Red;
            this.glblPublicidad.Location = new System.Drawing.Point(12, 170);
            this.glblPublicidad.MouseOverColor = System.Drawing.Color.Gray;
            this.glblPublicidad.Name = "glblPublicidad";
            this.glblPublicidad.Pulse = true;
            this.glblPublicidad.PulseSpeed = 20;
            this.glblPublicidad.ShadowColor = System.Drawing.Color.Black;
            this.glblPublicidad.ShadowOffset = new System.Drawing.Point(2, 2);
            this.glblPublicidad.Size = new System.Drawing.Size(315, 80);
            this.glblPublicidad.TabIndex = 50;
            this.glblPublicidad.TabStop = true;
            this.glblPublicidad.Text = "Tu Publicidad Aquí";
            // 
            // lblContactoPublicidad
            // 
            this.lblContactoPublicidad.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblContactoPublicidad.AutoSize = true;
            this.lblContactoPublicidad.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblContactoPublicidad.ForeColor = System.Drawing.Color.Black;
            this.lblContactoPublicidad.Location = new System.Drawing.Point(22, 250);
            this.lblContactoPublicidad.Name = "lblContactoPublicidad";
            this.lblContactoPublicidad.Size = new System.Drawing.Size(295, 100);
            this.lblContactoPublicidad.TabIndex = 0;
            this.lblContactoPublicidad.Text = "\r\nContrata llamando a:\r\n\r\n099 000 0000 / 099 0000 000";
            this.lblContactoPublicidad.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNotificacionObligacion
            // 
            this.lblNotificacionObligacion.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblNotificacionObligacion.BackColor = System.Drawing.Color.Transparent;
            this.lblNotificacionObligacion.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNotificacionObligacion.ForeColor = System.Drawing.Color.Blue;
            this.lblNotificacionObligacion.Location = new System.Drawing.Point(10, 319);
            this.lblNotificacionObligacion.Name = "lblNotificacionObligacion";
            this.lblNotificacionObligacion.Size = new System.Drawing.Size(655, 62);
            this.lblNotificacionObligacion.TabIndex = 52;
            this.lblNotificacionObligacion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lnkLblPagina
            // 
            this.lnkLblPagina.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lnkLblPagina.AutoSize = true;
            this.lnkLblPagina.BackColor = System.Drawing.Color.Transparent;
            this.lnkLblPagina.Font = new System.Drawing.Font("Microsoft Sans Serif", 40F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkLblPagina.Location = new System.Drawing.Point(129, 443);
            this.lnkLblPagina.Name = "lnkLblPagina";
            this.lnkLblPagina.Size = new System.Drawing.Size(418, 63);
            this.lnkLblPagina.TabIndex = 51;
            this.lnkLblPagina.TabStop = true;
            this.lnkLblPagina.Text = "www.vendor.example";
            this.lnkLblPagina.Visible = false;
            this.lnkLblPagina.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLblPagina_LinkClicked);
            // 
            // lblContacto
            // 
            this.lblContacto.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblContacto.AutoSize = true;
            this.lblContacto.BackColor = System.Drawing.Color.Transparent;
            this.lblContacto.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblContacto.ForeColor = System.Drawing.Color.Blue;
            this.lblContacto.Location = new System.Drawing.Point(156, 381);
            this.lblContacto.Name = "lblContacto";
            this.lblContacto.Size = new System.Drawing.Size(364, 62);
            this.lblContacto.TabIndex = 50;
            this.lblContacto.Text = "info@vendor.example\r\n099 0000 000 / 099 000 0001";
            this.lblContacto.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblContacto.Visible = false;
            // 
            // glblEmpresa
            // 
            this.glblEmpresa.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.glblEmpresa.BackColor = System.Drawing.Color.Transparent;
            this.glblEmpresa.Feather = 255;
            this.glblEmpresa.FeatherState = false;
            this.glblEmpresa.Font = new System.Drawing.Font("Verdana", 24.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.glblEmpresa.ForeColor = System.Drawing.Color.DarkBlue;
            cBlendItems2.iColor = new System.Drawing.Color[] {
        System.Drawing.Color.AliceBlue,
        System.Drawing.Color.RoyalBlue,
        System.Drawing.Color.Black};
            cBlendItems2.iPoint = new float[] {
        0F,
        0.5F,
        1F};
            this.glblEmpresa.ForeColorBlend = cBlendItems2;
            this.glblEmpresa.Glow = 10;
            this.glblEmpresa.GlowColor = System.Drawing.Color.White;
            this.glblEmpresa.Location = new System.Drawing.Point(3, 9);
            this.glblEmpresa.MouseOverColor = System.Drawing.Color.Gray;
            this.glblEmpresa.Name = "glblEmpresa";
            this.glblEmpresa.Pulse = true;
            this.glblEmpresa.PulseSpeed = 50;
            this.glblEmpresa.ShadowColor = System.Drawing.Color.Black;
            this.glblEmpresa.ShadowOffset = new System.Drawing.Point(2, 2);
            this.glblEmpresa.Size = new System.Drawing.Size(671, 80);
            this.glblEmpresa.TabIndex = 49;
            this.glblEmpresa.TabStop = true;
            this.glblEmpresa.Visible = false;
            // 
            // ntfyObligacionesPendientes
            // 
            this.ntfyObligacionesPendientes.Icon = ((System.Drawing.Icon)(resources.GetObject("ntfyObligacionesPendientes.Icon")));
            this.ntfyObligacionesPendientes.Text = "notifyIcon1";
            this.ntfyObligacionesPendientes.Visible = true;
            // 
            // FormBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Vista.Properties.Resources.fondoPanelControlSimple;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(1020, 542);
            this.Controls.Add(this.scPrincipal);
            this.Controls.Add(this.ssNotificaciones);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FormBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SELBEZA";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.FormBase_Activated);
            this.Load += new System.EventHandler(this.FormBase_Load);
            this.scPrincipal.Panel1.ResumeLayout(false);
            this.scPrincipal.Panel1.PerformLayout();
            this.scPrincipal.Panel2.ResumeLayout(false);
            this.scPrincipal.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scPrincipal)).EndInit();
            this.scPrincipal.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip ssNotificaciones;
        private System.Windows.Forms.SplitContainer scPrincipal;
        private System.Windows.Forms.LinkLabel lnkLblPagina;
        private System.Windows.Forms.Label lblContacto;
        internal gLabel.gLabel glblEmpresa;
        internal gLabel.gLabel glblPublicidad;
        private System.Windows.Forms.Label lblContactoPublicidad;
        private System.Windows.Forms.Label lblNotificacionObligacion;
        private System.Windows.Forms.NotifyIcon ntfyObligacionesPendientes;
    }
}
