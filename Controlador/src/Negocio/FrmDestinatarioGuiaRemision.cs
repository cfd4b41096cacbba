/*
 * Builds a Windows Forms window with an 800 by 450 client area holding two selection buttons,
 * eight text boxes and one blue label for the recipient and related-invoice data of a transfer
 * guide. The code here only creates, places and disposes these controls.
 */
using Modelo;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Controlador.Negocio
{
    public class FrmDestinatarioGuiaRemision : Form
    {
        private Button btnMotivoTraslado;

        private TextBox txtDestino;

        private TextBox txtOrigen;

        private Button btnDestinatario;

        private TextBox txtEstablecimientoDestino;

        private TextBox txtDAU;

        private TextBox txtPuntoEmisionRelacionado;

        private TextBox txtAutorizacion;

        private TextBox txtFacturaRelacionada;

        private TextBox txtEstablecimientoRelacionado;

        private Label lblCodigo;

        private IContainer components;

        public FrmDestinatarioGuiaRemision()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up every control between SuspendLayout and ResumeLayout so layout runs once at the
        /// end; each text box starts in silver with Text equal to its Tag.
        /// </summary>
        private void InitializeComponent()
        {
            btnMotivoTraslado = new System.Windows.Forms.Button();
            txtDestino = new System.Windows.Forms.TextBox();
            txtOrigen = new System.Windows.Forms.TextBox();
            btnDestinatario = new System.Windows.Forms.Button();
            txtEstablecimientoDestino = new System.Windows.Forms.TextBox();
            txtDAU = new System.Windows.Forms.TextBox();
            txtPuntoEmisionRelacionado = new System.Windows.Forms.TextBox();
            txtAutorizacion = new System.Windows.Forms.TextBox();
            txtFacturaRelacionada = new System.Windows.Forms.TextBox();
            txtEstablecimientoRelacionado = new System.Windows.Forms.TextBox();
            lblCodigo = new System.Windows.Forms.Label();
            SuspendLayout();
            btnMotivoTraslado.BackColor = System.Drawing.Color.White;
            btnMotivoTraslado.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            btnMotivoTraslado.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnMotivoTraslado.ForeColor = System.Drawing.Color.Silver;
            btnMotivoTraslado.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnMotivoTraslado.Location = new System.Drawing.Point(51, 89);
            btnMotivoTraslado.Name = "btnMotivoTraslado";
            btnMotivoTraslado.Size = new System.Drawing.Size(227, 20);
            btnMotivoTraslado.TabIndex = 206;
            btnMotivoTraslado.Text = "Seleccione el motivo de traslado";
            btnMotivoTraslado.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnMotivoTraslado.UseVisualStyleBackColor = false;
            txtDestino.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtDestino.ForeColor = System.Drawing.Color.Silver;
            txtDestino.Location = new System.Drawing.Point(279, 67);
            txtDestino.Name = "txtDestino";
            txtDestino.Size = new System.Drawing.Size(304, 20);
            txtDestino.TabIndex = 208;
            txtDestino.Tag = "Ingrese el destino";
            txtDestino.Text = "Ingrese el destino";
            txtOrigen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtOrigen.ForeColor = System.Drawing.Color.Silver;
            txtOrigen.Location = new System.Drawing.Point(279, 45);
            txtOrigen.Name = "txtOrigen";
            txtOrigen.Size = new System.Drawing.Size(304, 20);
            txtOrigen.TabIndex = 207;
            txtOrigen.Tag = "Ingrese el origen";
            txtOrigen.Text = "Ingrese el origen";
            btnDestinatario.BackColor = System.Drawing.Color.White;
            btnDestinatario.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            btnDestinatario.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnDestinatario.ForeColor = System.Drawing.Color.Silver;
            btnDestinatario.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnDestinatario.Location = new System.Drawing.Point(51, 45);
            btnDestinatario.Name = "btnDestinatario";
            btnDestinatario.Size = new System.Drawing.Size(228, 20);
            btnDestinatario.TabIndex = 205;
            btnDestinatario.Tag = "DES";
            btnDestinatario.Text = "Seleccione un destinatario";
            btnDestinatario.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnDestinatario.UseVisualStyleBackColor = false;
            txtEstablecimientoDestino.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtEstablecimientoDestino.ForeColor = System.Drawing.Color.Silver;
            txtEstablecimientoDestino.Location = new System.Drawing.Point(341, 108);
            txtEstablecimientoDestino.Name = "txtEstablecimientoDestino";
            txtEstablecimientoDestino.Size = new System.Drawing.Size(100, 20);
            txtEstablecimientoDestino.TabIndex = 209;
            txtEstablecimientoDestino.Tag = "Ingrese Estab. Dest.";
            txtEstablecimientoDestino.Text = "Ingrese Estab. Dest.";
            txtDAU.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtDAU.ForeColor = System.Drawing.Color.Silver;
            txtDAU.Location = new System.Drawing.Point(130, 154);
            txtDAU.Name = "txtDAU";
            txtDAU.Size = new System.Drawing.Size(100, 20);
            txtDAU.TabIndex = 210;
            txtDAU.Tag = "Ingrese el D.A.U.";
            txtDAU.Text = "Ingrese el D.A.U.";
            txtPuntoEmisionRelacionado.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtPuntoEmisionRelacionado.ForeColor = System.Drawing.Color.Silver;
            txtPuntoEmisionRelacionado.Location = new System.Drawing.Point(218, 192);
            txtPuntoEmisionRelacionado.Name = "txtPuntoEmisionRelacionado";
            txtPuntoEmisionRelacionado.Size = new System.Drawing.Size(100, 20);
            txtPuntoEmisionRelacionado.TabIndex = 213;
            txtPuntoEmisionRelacionado.Tag = "Ingrese el Pto. Emi.";
            txtPuntoEmisionRelacionado.Text = "Ingrese el Pto. Emi.";
            txtAutorizacion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtAutorizacion.ForeColor = System.Drawing.Color.Silver;
            txtAutorizacion.Location = new System.Drawing.Point(116, 214);
            txtAutorizacion.Name = "txtAutorizacion";
            txtAutorizacion.Size = new System.Drawing.Size(304, 20);
            txtAutorizacion.TabIndex = 215;
            txtAutorizacion.Tag = "Ingrese la autorización de la factura";
            txtAutorizacion.Text = "Ingrese la autorización de la factura";
            txtFacturaRelacionada.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtFacturaRelacionada.ForeColor = System.Drawing.Color.Silver;
            txtFacturaRelacionada.Location = new System.Drawing.Point(320, 192);
            txtFacturaRelacionada.Name = "txtFacturaRelacionada";
            txtFacturaRelacionada.Size = new System.Drawing.Size(100, 20);
            txtFacturaRelacionada.TabIndex = 214;
            txtFacturaRelacionada.Tag = "Ingrese la Factura";
            txtFacturaRelacionada.Text = "Ingrese la Factura";
            txtEstablecimientoRelacionado.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtEstablecimientoRelacionado.ForeColor = System.Drawing.Color.Silver;
            txtEstablecimientoRelacionado.Location = new System.Drawing.Point(116, 192);
            txtEstablecimientoRelacionado.Name = "txtEstablecimientoRelacionado";
            txtEstablecimientoRelacionado.Size = new System.Drawing.Size(100, 20);
            txtEstablecimientoRelacionado.TabIndex = 212;
            txtEstablecimientoRelacionado.Tag = "Ingrese el Estab.";
            txtEstablecimientoRelacionado.Text = "Ingrese el Estab.";
            lblCodigo.AutoSize = true;
            lblCodigo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblCodigo.ForeColor = System.Drawing.Color.Blue;
            lblCodigo.Location = new System.Drawing.Point(76, 275);
            lblCodigo.Name = "lblCodigo";
            lblCodigo.Size = new System.Drawing.Size(172, 15);
            lblCodigo.TabIndex = 216;
            lblCodigo.Text = "Ingrese el código del producto";
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 450);
            Controls.Add(lblCodigo);
            Controls.Add(txtPuntoEmisionRelacionado);
            Controls.Add(txtAutorizacion);
            Controls.Add(txtFacturaRelacionada);
            Controls.Add(txtEstablecimientoRelacionado);
            Controls.Add(txtDAU);
            Controls.Add(txtEstablecimientoDestino);
            Controls.Add(btnMotivoTraslado);
            Controls.Add(txtDestino);
            Controls.Add(txtOrigen);
            Controls.Add(btnDestinatario);
            Name = "FrmDestinatarioGuiaRemision";
            Text = "FrmDestinatarioGuiaRemision";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
