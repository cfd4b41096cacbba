namespace Vista.General
{
    partial class FrmEmpresa
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.pnlLst = new System.Windows.Forms.Panel();
            this.dgvListaEmpresas = new System.Windows.Forms.DataGridView();
            this.btnNuevo = new System.Windows.Forms.Button();
            this.btnEditar = new System.Windows.Forms.Button();
            this.txtBuscar = new System.Windows.Forms.TextBox();
            this.tcEdicion = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.tpInformacionSri = new System.Windows.Forms.TabPage();
            this.tpServidorCorreo = new System.Windows.Forms.TabPage();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.btnGrabarGeneral = new System.Windows.Forms.Button();
            this.btnVolver = new System.Windows.Forms.Button();
            this.chkbObligadoContabilidad = new System.Windows.Forms.CheckBox();
            this.chkbAgenteRetencion = new System.Windows.Forms.CheckBox();
            this.btnContraseñaCorreo = new System.Windows.Forms.Button();
            this.btnAgregarClienteCorreo = new System.Windows.Forms.Button();
            this.dgvListaClientesCorreo = new System.Windows.Forms.DataGridView();
            this.SuspendLayout();
            // 
            // pnlLst: company list
            // 
            this.pnlLst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLst.Name = "pnlLst";
            this.pnlLst.Size = new System.Drawing.Size(864, 480);
            this.pnlLst.Controls.Add(this.dgvListaEmpresas);
            this.pnlLst.Controls.Add(this.btnNuevo);
            this.pnlLst.Controls.Add(this.btnEditar);
            this.pnlLst.Controls.Add(this.txtBuscar);
            this.txtBuscar.Location = new System.Drawing.Point(262, 14);
            this.txtBuscar.Name = "txtBuscar";
            this.txtBuscar.Size = new System.Drawing.Size(300, 20);
            this.txtBuscar.TextChanged += new System.EventHandler(this.txtBuscar_TextChanged);
            this.btnNuevo.Image = global::Vista.Properties.Resources.nuevo16X16;
            this.btnNuevo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNuevo.Location = new System.Drawing.Point(12, 10);
            this.btnNuevo.Name = "btnNuevo";
            this.btnNuevo.Size = new System.Drawing.Size(110, 28);
            this.btnNuevo.Text = "Nuevo";
            this.btnNuevo.Click += new System.EventHandler(this.btnNuevo_Click);
            this.btnNuevo.Click += new System.EventHandler(this.inicializarEdicion);
            this.btnEditar.Image = global::Vista.Properties.Resources.editar16X16;
            this.btnEditar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEditar.Location = new System.Drawing.Point(132, 10);
            this.btnEditar.Name = "btnEditar";
            this.btnEditar.Size = new System.Drawing.Size(110, 28);
            this.btnEditar.Text = "Editar";
            this.btnEditar.Click += new System.EventHandler(this.btnEditar_Click);
            this.dgvListaEmpresas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvListaEmpresas.AllowUserToAddRows = false;
            this.dgvListaEmpresas.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvListaEmpresas.BackgroundColor = System.Drawing.Color.White;
            this.dgvListaEmpresas.Location = new System.Drawing.Point(12, 48);
            this.dgvListaEmpresas.Name = "dgvListaEmpresas";
            this.dgvListaEmpresas.ReadOnly = true;
            this.dgvListaEmpresas.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvListaEmpresas.Size = new System.Drawing.Size(840, 420);
            this.dgvListaEmpresas.DoubleClick += new System.EventHandler(this.btnEditar_Click);
            // 
            // tcEdicion: the editing tabs
            // 
            this.tcEdicion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcEdicion.Name = "tcEdicion";
            this.tcEdicion.Visible = false;
            this.tcEdicion.Controls.Add(this.tpGeneral);
            this.tcEdicion.Controls.Add(this.tpInformacionSri);
            this.tcEdicion.Controls.Add(this.tpServidorCorreo);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Text = "General";
            this.tpInformacionSri.Name = "tpInformacionSri";
            this.tpInformacionSri.Text = "Información SRI";
            this.tpServidorCorreo.Name = "tpServidorCorreo";
            this.tpServidorCorreo.Text = "Servidor de correo";
            this.tcEdicion.SelectedIndexChanged += new System.EventHandler(this.tcEdicion_SelectedIndexChanged);
            // 
            // tpGeneral
            // 
            campo(this.tpGeneral, this.lblTipoIdentificacion = new System.Windows.Forms.Label(), this.btnTipoIdentificacion = new System.Windows.Forms.Button(), "TipoIdentificacion", "Tipo de identificación", 20, 10);
            campo(this.tpGeneral, this.lblNumeroIdentificacion = new System.Windows.Forms.Label(), this.txtNumeroIdentificacion = new System.Windows.Forms.TextBox(), "NumeroIdentificacion", "Número de identificación", 20, 54);
            campo(this.tpGeneral, this.lblNombreComercial = new System.Windows.Forms.Label(), this.txtNombreComercial = new System.Windows.Forms.TextBox(), "NombreComercial", "Nombre comercial", 20, 98);
            campo(this.tpGeneral, this.lblRazonSocial = new System.Windows.Forms.Label(), this.txtRazonSocial = new System.Windows.Forms.TextBox(), "RazonSocial", "Razón social", 20, 142);
            campo(this.tpGeneral, this.lblPais = new System.Windows.Forms.Label(), this.btnPais = new System.Windows.Forms.Button(), "Pais", "País", 20, 186);
            campo(this.tpGeneral, this.lblProvincia = new System.Windows.Forms.Label(), this.btnProvincia = new System.Windows.Forms.Button(), "Provincia", "Provincia", 20, 230);
            campo(this.tpGeneral, this.lblCiudad = new System.Windows.Forms.Label(), this.btnCiudad = new System.Windows.Forms.Button(), "Ciudad", "Ciudad", 20, 274);
            campo(this.tpGeneral, this.lblCallePrincipal = new System.Windows.Forms.Label(), this.txtCallePrincipal = new System.Windows.Forms.TextBox(), "CallePrincipal", "Calle principal", 300, 10);
            campo(this.tpGeneral, this.lblNumeroLote = new System.Windows.Forms.Label(), this.txtNumeroLote = new System.Windows.Forms.TextBox(), "NumeroLote", "Número", 300, 54);
            campo(this.tpGeneral, this.lblCalleSecundaria = new System.Windows.Forms.Label(), this.txtCalleSecundaria = new System.Windows.Forms.TextBox(), "CalleSecundaria", "Calle secundaria", 300, 98);
            campo(this.tpGeneral, this.lblNumeroTelefono = new System.Windows.Forms.Label(), this.txtNumeroTelefono = new System.Windows.Forms.TextBox(), "NumeroTelefono", "Teléfono", 300, 142);
            campo(this.tpGeneral, this.lblNumeroTelefonoAlterno = new System.Windows.Forms.Label(), this.txtNumeroTelefonoAlterno = new System.Windows.Forms.TextBox(), "NumeroTelefonoAlterno", "Teléfono alterno", 300, 186);
            campo(this.tpGeneral, this.lblNumeroCelular = new System.Windows.Forms.Label(), this.txtNumeroCelular = new System.Windows.Forms.TextBox(), "NumeroCelular", "Celular", 300, 230);
            campo(this.tpGeneral, this.lblNumeroCelularAlterno = new System.Windows.Forms.Label(), this.txtNumeroCelularAlterno = new System.Windows.Forms.TextBox(), "NumeroCelularAlterno", "Celular alterno", 300, 274);
            campo(this.tpGeneral, this.lblCorreoElectronico = new System.Windows.Forms.Label(), this.txtCorreoElectronico = new System.Windows.Forms.TextBox(), "CorreoElectronico", "Correo electrónico", 580, 10);
            campo(this.tpGeneral, this.lblCorreoElectronicoAlterno = new System.Windows.Forms.Label(), this.txtCorreoElectronicoAlterno = new System.Windows.Forms.TextBox(), "CorreoElectronicoAlterno", "Correo electrónico alterno", 580, 54);
            campo(this.tpGeneral, this.lblPaginaWeb = new System.Windows.Forms.Label(), this.txtPaginaWeb = new System.Windows.Forms.TextBox(), "PaginaWeb", "Página web", 580, 98);
            campo(this.tpGeneral, this.lblLogotipo = new System.Windows.Forms.Label(), this.btnLogotipo = new System.Windows.Forms.Button(), "Logotipo", "Logotipo", 580, 142);
            this.lblTipoIdentificacion.Tag = "TIPIDE";
            this.btnTipoIdentificacion.Click += new System.EventHandler(this.btnCatalogo_Click);
            this.btnPais.Click += new System.EventHandler(this.btnDivisionGeografica_Click);
            this.btnProvincia.Click += new System.EventHandler(this.btnDivisionGeografica_Click);
            this.btnCiudad.Click += new System.EventHandler(this.btnDivisionGeografica_Click);
            this.btnLogotipo.Click += new System.EventHandler(this.btnLogotipo_Click);
            this.pbLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbLogo.Location = new System.Drawing.Point(580, 186);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(110, 110);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnGrabarGeneral.Image = global::Vista.Properties.Resources.grabar16X16;
            this.btnGrabarGeneral.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnGrabarGeneral.Location = new System.Drawing.Point(580, 320);
            this.btnGrabarGeneral.Name = "btnGrabarGeneral";
            this.btnGrabarGeneral.Size = new System.Drawing.Size(120, 28);
            this.btnGrabarGeneral.Text = "Grabar";
            this.btnGrabarGeneral.Click += new System.EventHandler(this.btnGrabar_Click);
            this.btnVolver.Image = global::Vista.Properties.Resources.volver16X16;
            this.btnVolver.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnVolver.Location = new System.Drawing.Point(710, 320);
            this.btnVolver.Name = "btnVolver";
            this.btnVolver.Size = new System.Drawing.Size(120, 28);
            this.btnVolver.Text = "Volver";
            this.btnVolver.Click += new System.EventHandler(this.btnVolver_Click);
            this.tpGeneral.Controls.Add(this.pbLogo);
            this.tpGeneral.Controls.Add(this.btnGrabarGeneral);
            this.tpGeneral.Controls.Add(this.btnVolver);
            // 
            // tpInformacionSri
            // 
            campo(this.tpInformacionSri, this.lblTipoPersoneria = new System.Windows.Forms.Label(), this.btnTipoPersoneria = new System.Windows.Forms.Button(), "TipoPersoneria", "Tipo de personería", 20, 10);
            campo(this.tpInformacionSri, this.lblTipoContribuyente = new System.Windows.Forms.Label(), this.btnTipoContribuyente = new System.Windows.Forms.Button(), "TipoContribuyente", "Tipo de contribuyente", 20, 54);
            campo(this.tpInformacionSri, this.lblRegimenEmpresarial = new System.Windows.Forms.Label(), this.btnRegimenEmpresarial = new System.Windows.Forms.Button(), "RegimenEmpresarial", "Régimen empresarial", 20, 98);
            campo(this.tpInformacionSri, this.lblMoneda = new System.Windows.Forms.Label(), this.btnMoneda = new System.Windows.Forms.Button(), "Moneda", "Moneda", 20, 142);
            campo(this.tpInformacionSri, this.lblResolucionAgenteRetencion = new System.Windows.Forms.Label(), this.txtResolucionAgenteRetencion = new System.Windows.Forms.TextBox(), "ResolucionAgenteRetencion", "Resolución de agente de retención", 20, 240);
            campo(this.tpInformacionSri, this.lblResolucionContribuyenteEspecial = new System.Windows.Forms.Label(), this.txtResolucionContribuyenteEspecial = new System.Windows.Forms.TextBox(), "ResolucionContribuyenteEspecial", "Resolución de contribuyente especial", 20, 284);
            campo(this.tpInformacionSri, this.lblAmbiente = new System.Windows.Forms.Label(), this.btnAmbiente = new System.Windows.Forms.Button(), "Ambiente", "Ambiente", 300, 10);
            campo(this.tpInformacionSri, this.lblTipoEmision = new System.Windows.Forms.Label(), this.btnTipoEmision = new System.Windows.Forms.Button(), "TipoEmision", "Tipo de emisión", 300, 54);
            campo(this.tpInformacionSri, this.lblVersionComprobante = new System.Windows.Forms.Label(), this.btnVersionComprobante = new System.Windows.Forms.Button(), "VersionComprobante", "Versión del comprobante", 300, 98);
            campo(this.tpInformacionSri, this.lblTipoFirma = new System.Windows.Forms.Label(), this.btnTipoFirma = new System.Windows.Forms.Button(), "TipoFirma", "Tipo de firma", 300, 142);
            campo(this.tpInformacionSri, this.lblRutaFirma = new System.Windows.Forms.Label(), this.btnRutaFirma = new System.Windows.Forms.Button(), "RutaFirma", "Archivo de la firma electrónica", 300, 186);
            campo(this.tpInformacionSri, this.lblContraseñaFirma = new System.Windows.Forms.Label(), this.txtContraseñaFirma = new System.Windows.Forms.TextBox(), "ContraseñaFirma", "Contraseña de la firma electrónica", 300, 230);
            campo(this.tpInformacionSri, this.lblRutaAlmacenamientoFirma = new System.Windows.Forms.Label(), this.btnRutaAlmacenamientoFirma = new System.Windows.Forms.Button(), "RutaAlmacenamientoFirma", "Carpeta de la firma electrónica", 580, 10);
            campo(this.tpInformacionSri, this.lblRutaAlmacenamientoComprobantes = new System.Windows.Forms.Label(), this.btnRutaAlmacenamientoComprobantes = new System.Windows.Forms.Button(), "RutaAlmacenamientoComprobantes", "Carpeta de los comprobantes", 580, 54);
            this.lblTipoPersoneria.Tag = "TIPPER";
            this.lblTipoContribuyente.Tag = "TIPCON";
            this.lblRegimenEmpresarial.Tag = "REGEMP";
            this.lblMoneda.Tag = "MONEDA";
            this.lblAmbiente.Tag = "AMBCE";
            this.lblTipoEmision.Tag = "TIPEMI";
            this.lblVersionComprobante.Tag = "VERCE";
            this.lblTipoFirma.Tag = "TIPFIR";
            this.btnTipoPersoneria.Click += new System.EventHandler(this.btnCatalogo_Click);
            this.btnTipoContribuyente.Click += new System.EventHandler(this.btnCatalogo_Click);
            this.btnRegimenEmpresarial.Click += new System.EventHandler(this.btnCatalogo_Click);
            this.btnMoneda.Click += new System.EventHandler(this.btnCatalogo_Click);
            this.btnAmbiente.Click += new System.EventHandler(this.btnCatalogo_Click);
            this.btnTipoEmision.Click += new System.EventHandler(this.btnCatalogo_Click);
            this.btnVersionComprobante.Click += new System.EventHandler(this.btnCatalogo_Click);
            this.btnTipoFirma.Click += new System.EventHandler(this.btnCatalogo_Click);
            this.btnRutaFirma.Click += new System.EventHandler(this.btnRutaFirma_Click);
            this.btnRutaAlmacenamientoFirma.Click += new System.EventHandler(this.btnRutaAlmacenamiento_Click);
            this.btnRutaAlmacenamientoComprobantes.Click += new System.EventHandler(this.btnRutaAlmacenamiento_Click);
            this.chkbObligadoContabilidad.AutoSize = true;
            this.chkbObligadoContabilidad.Location = new System.Drawing.Point(20, 190);
            this.chkbObligadoContabilidad.Name = "chkbObligadoContabilidad";
            this.chkbObligadoContabilidad.Text = "Obligado a llevar contabilidad";
            this.chkbAgenteRetencion.AutoSize = true;
            this.chkbAgenteRetencion.Location = new System.Drawing.Point(20, 214);
            this.chkbAgenteRetencion.Name = "chkbAgenteRetencion";
            this.chkbAgenteRetencion.Text = "Agente de retención";
            this.tpInformacionSri.Controls.Add(this.chkbObligadoContabilidad);
            this.tpInformacionSri.Controls.Add(this.chkbAgenteRetencion);
            // 
            // tpServidorCorreo
            // 
            campo(this.tpServidorCorreo, this.lblRemitente = new System.Windows.Forms.Label(), this.txtRemitente = new System.Windows.Forms.TextBox(), "Remitente", "Correo electrónico del remitente", 20, 10);
            campo(this.tpServidorCorreo, this.lblContraseñaCorreo = new System.Windows.Forms.Label(), this.txtContraseñaCorreo = new System.Windows.Forms.TextBox(), "ContraseñaCorreo", "Contraseña del correo", 20, 54);
            campo(this.tpServidorCorreo, this.lblNombreCorreo = new System.Windows.Forms.Label(), this.txtNombreCorreo = new System.Windows.Forms.TextBox(), "NombreCorreo", "Nombre a mostrar", 20, 98);
            campo(this.tpServidorCorreo, this.lblServidorCorreo = new System.Windows.Forms.Label(), this.txtServidorCorreo = new System.Windows.Forms.TextBox(), "ServidorCorreo", "Servidor de correo", 330, 10);
            campo(this.tpServidorCorreo, this.lblPuerto = new System.Windows.Forms.Label(), this.txtPuerto = new System.Windows.Forms.TextBox(), "Puerto", "Puerto", 330, 54);
            this.btnContraseñaCorreo.Image = global::Vista.Properties.Resources.ojoDesactivado16X16;
            this.btnContraseñaCorreo.Location = new System.Drawing.Point(276, 67);
            this.btnContraseñaCorreo.Name = "btnContraseñaCorreo";
            this.btnContraseñaCorreo.Size = new System.Drawing.Size(28, 25);
            this.btnContraseñaCorreo.Click += new System.EventHandler(this.btnContraseñaCorreo_Click);
            this.btnAgregarClienteCorreo.Image = global::Vista.Properties.Resources.agregar16X16;
            this.btnAgregarClienteCorreo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAgregarClienteCorreo.Location = new System.Drawing.Point(330, 110);
            this.btnAgregarClienteCorreo.Name = "btnAgregarClienteCorreo";
            this.btnAgregarClienteCorreo.Size = new System.Drawing.Size(120, 28);
            this.btnAgregarClienteCorreo.Text = "Agregar";
            this.btnAgregarClienteCorreo.Click += new System.EventHandler(this.btnAgregarClienteCorreo_Click);
            this.dgvListaClientesCorreo.AllowUserToAddRows = false;
            this.dgvListaClientesCorreo.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvListaClientesCorreo.BackgroundColor = System.Drawing.Color.White;
            this.dgvListaClientesCorreo.Location = new System.Drawing.Point(20, 150);
            this.dgvListaClientesCorreo.Name = "dgvListaClientesCorreo";
            this.dgvListaClientesCorreo.ReadOnly = true;
            this.dgvListaClientesCorreo.Size = new System.Drawing.Size(810, 260);
            this.dgvListaClientesCorreo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvListaClientesCorreo.DoubleClick += new System.EventHandler(this.dgvListaClientesCorreo_DoubleClick);
            this.tpServidorCorreo.Controls.Add(this.btnContraseñaCorreo);
            this.tpServidorCorreo.Controls.Add(this.btnAgregarClienteCorreo);
            this.tpServidorCorreo.Controls.Add(this.dgvListaClientesCorreo);
            // 
            // FrmEmpresa
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.ClientSize = new System.Drawing.Size(864, 480);
            this.Controls.Add(this.tcEdicion);
            this.Controls.Add(this.pnlLst);
            this.Name = "FrmEmpresa";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Empresa";
            this.Load += new System.EventHandler(this.FrmEmpresa_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// One field: a small caption label above its text box or selector button. The label's
        /// name is the control's with "lbl", which txt_Leave relies on; its text is the prompt.
        /// </summary>
        private void campo(System.Windows.Forms.TabPage tp, System.Windows.Forms.Label lbl, System.Windows.Forms.Control control, string nombre, string texto, int x, int y)
        {
            lbl.AutoSize = true;
            lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            lbl.ForeColor = System.Drawing.Color.SteelBlue;
            lbl.Location = new System.Drawing.Point(x, y);
            lbl.Name = "lbl" + nombre;
            lbl.Text = texto;
            control.Location = new System.Drawing.Point(x, y + 13);
            control.Name = (control is System.Windows.Forms.TextBox ? "txt" : "btn") + nombre;
            control.Size = new System.Drawing.Size(250, 25);
            control.Leave += new System.EventHandler(this.txt_Leave);
            if (control is System.Windows.Forms.TextBox)
            {
                control.Enter += new System.EventHandler(this.txt_Enter);
            }
            else
            {
                ((System.Windows.Forms.Button)control).TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            }
            tp.Controls.Add(lbl);
            tp.Controls.Add(control);
        }

        #endregion

        private System.Windows.Forms.DataGridView dgvListaEmpresas;
        private System.Windows.Forms.Button btnNuevo;
        private System.Windows.Forms.Button btnEditar;
        private System.Windows.Forms.TextBox txtBuscar;
        private System.Windows.Forms.Button btnVolver;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpInformacionSri;
        private System.Windows.Forms.TabPage tpServidorCorreo;
        private System.Windows.Forms.Label lblNumeroIdentificacion;
        private System.Windows.Forms.TextBox txtNumeroIdentificacion;
        private System.Windows.Forms.Label lblNombreComercial;
        private System.Windows.Forms.TextBox txtNombreComercial;
        private System.Windows.Forms.Label lblRazonSocial;
        private System.Windows.Forms.TextBox txtRazonSocial;
        private System.Windows.Forms.Label lblPais;
        private System.Windows.Forms.Button btnPais;
        private System.Windows.Forms.Label lblProvincia;
        private System.Windows.Forms.Button btnProvincia;
        private System.Windows.Forms.Label lblCiudad;
        private System.Windows.Forms.Button btnCiudad;
        private System.Windows.Forms.Label lblCallePrincipal;
        private System.Windows.Forms.TextBox txtCallePrincipal;
        private System.Windows.Forms.Label lblNumeroLote;
        private System.Windows.Forms.TextBox txtNumeroLote;
        private System.Windows.Forms.Label lblCalleSecundaria;
        private System.Windows.Forms.TextBox txtCalleSecundaria;
        private System.Windows.Forms.Label lblNumeroTelefono;
        private System.Windows.Forms.TextBox txtNumeroTelefono;
        private System.Windows.Forms.Label lblNumeroTelefonoAlterno;
        private System.Windows.Forms.TextBox txtNumeroTelefonoAlterno;
        private System.Windows.Forms.Label lblNumeroCelular;
        private System.Windows.Forms.TextBox txtNumeroCelular;
        private System.Windows.Forms.Label lblNumeroCelularAlterno;
        private System.Windows.Forms.TextBox txtNumeroCelularAlterno;
        private System.Windows.Forms.Label lblCorreoElectronico;
        private System.Windows.Forms.TextBox txtCorreoElectronico;
        private System.Windows.Forms.Label lblCorreoElectronicoAlterno;
        private System.Windows.Forms.TextBox txtCorreoElectronicoAlterno;
        private System.Windows.Forms.Label lblPaginaWeb;
        private System.Windows.Forms.TextBox txtPaginaWeb;
        private System.Windows.Forms.Label lblLogotipo;
        private System.Windows.Forms.Button btnLogotipo;
        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.CheckBox chkbObligadoContabilidad;
        private System.Windows.Forms.CheckBox chkbAgenteRetencion;
        private System.Windows.Forms.Label lblResolucionAgenteRetencion;
        private System.Windows.Forms.TextBox txtResolucionAgenteRetencion;
        private System.Windows.Forms.Label lblResolucionContribuyenteEspecial;
        private System.Windows.Forms.TextBox txtResolucionContribuyenteEspecial;
        private System.Windows.Forms.Label lblRutaFirma;
        private System.Windows.Forms.Button btnRutaFirma;
        private System.Windows.Forms.Label lblContraseñaFirma;
        private System.Windows.Forms.TextBox txtContraseñaFirma;
        private System.Windows.Forms.Label lblRutaAlmacenamientoFirma;
        private System.Windows.Forms.Label lblRutaAlmacenamientoComprobantes;
        private System.Windows.Forms.Label lblRemitente;
        private System.Windows.Forms.TextBox txtRemitente;
        private System.Windows.Forms.Label lblContraseñaCorreo;
        private System.Windows.Forms.TextBox txtContraseñaCorreo;
        private System.Windows.Forms.Button btnContraseñaCorreo;
        private System.Windows.Forms.Label lblNombreCorreo;
        private System.Windows.Forms.TextBox txtNombreCorreo;
        private System.Windows.Forms.Label lblServidorCorreo;
        private System.Windows.Forms.TextBox txtServidorCorreo;
        private System.Windows.Forms.Label lblPuerto;
        private System.Windows.Forms.TextBox txtPuerto;
        private System.Windows.Forms.Button btnAgregarClienteCorreo;
        private System.Windows.Forms.DataGridView dgvListaClientesCorreo;
    }
}
