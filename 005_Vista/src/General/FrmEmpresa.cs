using Controlador.General;
using Dto.General;
using gLabel.Etiqueta;
using Modelo;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vista.General
{
    public partial class FrmEmpresa : Form
    {
        private void txt_Leave(object sender, EventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox txt = (TextBox)sender;
                Label lbl = tcEdicion.TabPages[idTabPage.Equals(-1) ? tcEdicion.SelectedIndex : idTabPage].Controls.OfType<Label>().FirstOrDefault(x => x.Name.Equals(txt.Name.Replace("txt", "lbl")));

                if (txt.Text.Equals(string.Empty))
                {
                    txt.Text = lbl.Text;
                    txt.ForeColor = Color.Silver;
                    lbl.Visible = false;
                }
                else
                {
                    if (!txt.Text.Equals(lbl.Text))
                    {
                        txt.ForeColor = Color.Black;
                        lbl.Visible = true;
                        if (txt.Name.Equals(txtNumeroIdentificacion.Name) && e != null)
                        {
                            obtenerInformacionSriRegistroCivil(txt.Text);
                        }

                        if (txt.Name.Equals(txtRemitente.Name) && e != null)
                        {
                            txtServidorCorreo.ForeColor = txtPuerto.ForeColor = Color.Silver;
                            txtServidorCorreo.Text = lblServidorCorreo.Text;
                            txtPuerto.Text = lblPuerto.Text;
                            gen_catalogo_general rowSrv = listaCatalogoGeneral.FirstOrDefault(a => a.gen_catalogo_general_padre_up.nemonico.Equals("SRVEMAIL") && txtRemitente.Text.Contains("@") && a.nemonico.ToUpper().Equals(txtRemitente.Text.Split('@')[1].Split('.')[0].ToUpper()));
                            if (rowSrv != null)
                            {
                                txtServidorCorreo.ForeColor = txtPuerto.ForeColor = Color.Black;
                                txtServidorCorreo.Text = rowSrv.nombre;
                                txtPuerto.Text = rowSrv.codigo;
                                lblServidorCorreo.Visible = lblPuerto.Visible = true;
                            }
                        }
                    }
                }
            }
            else
            {
                if (sender is Button)
                {
                    Button btn = (Button)sender;
                    if (!string.IsNullOrEmpty(btn.Text))
                    {
                        Label lbl = tcEdicion.TabPages[idTabPage.Equals(-1) ? tcEdicion.SelectedIndex : idTabPage].Controls.OfType<Label>().FirstOrDefault(x => x.Name.Equals(btn.Name.Replace("btn", "lbl")));
                        if (btn.Text.Equals(string.Empty))
                        {
                            btn.Text = lbl.Text;
                            btn.ForeColor = Color.Silver;
                            lbl.Visible = false;
                        }
                        else
                        {
                            if (lbl != null)
                            {
                                if (!btn.Text.Equals(lbl.Text))
                                {
                                    lbl.Visible = true;
                                    btn.ForeColor = Color.Black;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void añadirCatalogo(Button btn, String codigoGrupoCatalogo)
        {
            FrmCatalogo frmCatalogo = new FrmCatalogo()
            {
                WindowState = FormWindowState.Normal,
                StartPosition = FormStartPosition.CenterScreen,
                ORIGEN = this.GetType().ToString(),
                Opacity = 0.95,
                CODIGO_GRUPO_CATALOGO = codigoGrupoCatalogo,
                listaCatalogoGeneral = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(codigoGrupoCatalogo)).ToList(),
                Size = new Size(880, 480)
            };
            Label lbl = tcEdicion.TabPages[tcEdicion.SelectedIndex].Controls.OfType<Label>().FirstOrDefault(x => x.Name.Equals(btn.Name.Replace("btn", "lbl")));
            if (frmCatalogo.ShowDialog().Equals(DialogResult.OK))
            {
                if (frmCatalogo.ID_SELECICONADO != null)
                {
                    gen_catalogo_general row = listaCatalogoGeneral.FirstOrDefault(a => a.id_catalogo_general.Equals(Convert.ToInt32(frmCatalogo.ID_SELECICONADO)));
                    btn.Tag = row;
                    btn.ForeColor = row != null ? btn.ForeColor = Color.Black : Color.Silver;
                    btn.Text = row == null ? lbl.Text : row.nombre;
                    lbl.Visible = row != null;
                }
            }
            else
            {
                btn.ForeColor = Color.Silver;
                btn.Text = lbl.Text;
                lbl.Visible = false;
            }
        }

        private void btnDivisionGeografica_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            btn.Text = string.Empty;
            Label lbl = tcEdicion.TabPages["tpGeneral"].Controls.OfType<Label>().FirstOrDefault(x => x.Name.Equals(btn.Name.Replace("btn", "lbl")));
            lbl.Visible = true;
            FrmDivisionGeografica frmDivisionGeografica = new FrmDivisionGeografica()
            {
                WindowState = FormWindowState.Normal,
                StartPosition = FormStartPosition.CenterScreen,
                ORIGEN = this.GetType().ToString(),
                Opacity = 0.95,
                Size = new Size(880, 480)
            };

            btn.Tag = null;
            if (btn.Name.Equals(btnPais.Name))
            {
                frmDivisionGeografica.idPadre = null;
            }
            else
            {
                if (btn.Name.Equals(btnProvincia.Name))
                {
                    if (btnPais.Tag == null)
                    {
                        btn.ForeColor = Color.Silver;
                        btn.Text = lbl.Text;
                        lbl.Visible = false;
                        MessageBox.Show("Seleccion un país", "Información");
                        return;
                    }
                    frmDivisionGeografica.idPadre = ((gen_division_geografica)btnPais.Tag).id_division_geografica;
                }
                else
                {
                    if (btnProvincia.Tag == null)
                    {
                        btn.ForeColor = Color.Silver;
                        btn.Text = lbl.Text;
                        lbl.Visible = false;
                        MessageBox.Show("Seleccion una provincia", "Información");
                        return;
                    }
                    frmDivisionGeografica.idPadre = ((gen_division_geografica)btnProvincia.Tag).id_division_geografica;
                }
            }

            if (frmDivisionGeografica.ShowDialog().Equals(DialogResult.OK))
            {
                if (frmDivisionGeografica.ID_SELECICONADO != null)
                {
                    DivisionGeograficaControlador dgc = new DivisionGeograficaControlador();
                    gen_division_geografica row = dgc.obtenerPorId(Convert.ToInt64(frmDivisionGeografica.ID_SELECICONADO));
                    btn.Tag = row;
                    btn.ForeColor = row != null ? btn.ForeColor = Color.Black : Color.Silver;
                    btn.Text = row == null ? lbl.Text : row.nombre;
                    lbl.Visible = row != null;
                }
            }
            else
            {
                btn.ForeColor = Color.Silver;
                btn.Text = lbl.Text;
                lbl.Visible = false;
            }
        }

        private void btnGrabar_Click(object sender, EventArgs e)
        {

            if (btnTipoIdentificacion.Tag == null)
            {
                MessageBox.Show(null, lblTipoIdentificacion.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                tcEdicion.SelectTab(tpGeneral.Name);
                btnTipoIdentificacion.Focus();
            }
            else
            {
                if (string.IsNullOrEmpty(txtNumeroIdentificacion.Text) || txtNumeroIdentificacion.Text.Equals(lblNumeroIdentificacion.Text))
                {
                    MessageBox.Show(null, lblNumeroIdentificacion.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    tcEdicion.SelectTab(tpGeneral.Name);
                    txtNumeroIdentificacion.Select();
                }
                else
                {
                    if (string.IsNullOrEmpty(txtNombreComercial.Text) || txtNombreComercial.Text.Equals(lblNombreComercial.Text))
                    {
                        MessageBox.Show(null, lblNombreComercial.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        tcEdicion.SelectTab(tpGeneral.Name);
                        txtNombreComercial.Select();
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(txtRazonSocial.Text) || txtRazonSocial.Text.Equals(lblRazonSocial.Text))
                        {
                            MessageBox.Show(null, lblRazonSocial.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            tcEdicion.SelectTab(tpGeneral.Name);
                            txtRazonSocial.Select();
                        }
                        else
                        {
                            if (btnCiudad.Tag == null)
                            {
                                MessageBox.Show(null, lblCiudad.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                tcEdicion.SelectTab(tpGeneral.Name);
                                btnCiudad.Focus();
                            }
                            else
                            {
                                if (btnTipoPersoneria.Tag == null)
                                {
                                    MessageBox.Show(null, lblTipoPersoneria.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                    tcEdicion.SelectTab(tpInformacionSri.Name);
                                    btnTipoPersoneria.Focus();
                                }
                                else
                                {
                                    if (btnTipoContribuyente.Tag == null)
                                    {
                                        MessageBox.Show(null, lblTipoContribuyente.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                        tcEdicion.SelectTab(tpInformacionSri.Name);
                                        btnTipoContribuyente.Focus();
                                    }
                                    else
                                    {
                                        if (btnRegimenEmpresarial.Tag == null)
                                        {
                                            MessageBox.Show(null, lblRegimenEmpresarial.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                            tcEdicion.SelectTab(tpInformacionSri.Name);
                                            btnRegimenEmpresarial.Focus();
                                        }
                                        else
                                        {
                                            if (btnMoneda.Tag == null)
                                            {
                                                MessageBox.Show(null, lblMoneda.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                                tcEdicion.SelectTab(tpInformacionSri.Name);
                                                btnMoneda.Focus();
                                            }
                                            else
                                            {
                                                if (btnAmbiente.Tag == null)
                                                {
                                                    MessageBox.Show(null, lblAmbiente.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                                    tcEdicion.SelectTab(tpInformacionSri.Name);
                                                    btnAmbiente.Focus();
                                                }
                                                else
                                                {
                                                    if (btnTipoEmision.Tag == null)
                                                    {
                                                        MessageBox.Show(null, lblTipoEmision.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                                        tcEdicion.SelectTab(tpInformacionSri.Name);
                                                        btnTipoEmision.Focus();
                                                    }
                                                    else
                                                    {
                                                        if (btnVersionComprobante.Tag == null)
                                                        {
                                                            MessageBox.Show(null, lblVersionComprobante.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                                            tcEdicion.SelectTab(tpInformacionSri.Name);
                                                            btnVersionComprobante.Focus();
                                                        }
                                                        else
                                                        {
                                                            if (btnTipoFirma.Tag == null)
                                                            {
                                                                MessageBox.Show(null, lblTipoFirma.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                                                tcEdicion.SelectTab(tpInformacionSri.Name);
                                                                btnTipoFirma.Focus();
                                                            }
                                                            else
                                                            {
                                                                if (string.IsNullOrEmpty(btnRutaFirma.Text) || btnRutaFirma.Text.Equals(lblRutaFirma.Text))
                                                                {
                                                                    MessageBox.Show(null, lblRutaFirma.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                                                    tcEdicion.SelectTab(tpInformacionSri.Name);
                                                                    btnRutaFirma.Focus();
                                                                }
                                                                else
                                                                {
                                                                    if (string.IsNullOrEmpty(txtContraseñaFirma.Text) || txtContraseñaFirma.Text.Equals(lblContraseñaFirma.Text))
                                                                    {
                                                                        MessageBox.Show(null, lblContraseñaFirma.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                                                        tcEdicion.SelectTab(tpInformacionSri.Name);
                                                                        txtContraseñaFirma.Select();
                                                                    }
                                                                    else
                                                                    {
                                                                        EmpresaControlador ec = new EmpresaControlador();
                                                                        ec.obtenerPorId(btnGrabarGeneral.Tag == null ? 0 : Convert.ToInt32(btnGrabarGeneral.Tag.ToString()));
                                                                        if (ec.genEmpresa == null)
                                                                        {
                                                                            ec.genEmpresa = new gen_empresa() { fecha_crea = DateTime.Now };
                                                                        }

                                                                        ec.genEmpresa.fecha_actualiza = DateTime.Now;
                                                                        ec.genEmpresa.id_tipo_personeria = ((gen_catalogo_general)btnTipoPersoneria.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_tipo_contribuyente = ((gen_catalogo_general)btnTipoContribuyente.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_tipo_identificacion = ((gen_catalogo_general)btnTipoIdentificacion.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_ciudad = ((gen_division_geografica)btnCiudad.Tag).id_division_geografica;
                                                                        ec.genEmpresa.id_moneda = ((gen_catalogo_general)btnMoneda.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_ambiente_comprobante_electronico = ((gen_catalogo_general)btnAmbiente.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_tipo_emision_comprobante_electronico = ((gen_catalogo_general)btnTipoEmision.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_version_comprobante_electronico = ((gen_catalogo_general)btnVersionComprobante.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_tipo_firma = ((gen_catalogo_general)btnTipoFirma.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.numero_identificacion = txtNumeroIdentificacion.Text.Equals(lblNumeroIdentificacion.Text) ? string.Empty : txtNumeroIdentificacion.Text;
                                                                        ec.genEmpresa.nombre_comercial = txtNombreComercial.Text.Equals(lblNombreComercial.Text) ? string.Empty : txtNombreComercial.Text;
                                                                        ec.genEmpresa.razon_social = txtRazonSocial.Text.Equals(lblRazonSocial.Text) ? string.Empty : txtRazonSocial.Text;
                                                                        ec.genEmpresa.calle_principal = txtCallePrincipal.Text.Equals(lblCallePrincipal.Text) ? string.Empty : txtCallePrincipal.Text;
                                                                        ec.genEmpresa.numero_lote = txtNumeroLote.Text.Equals(lblNumeroLote.Text) ? string.Empty : txtNumeroLote.Text;
                                                                        ec.genEmpresa.calle_secundaria = txtCalleSecundaria.Text.Equals(lblCalleSecundaria.Text) ? string.Empty : txtCalleSecundaria.Text;
                                                                        ec.genEmpresa.calle_secundaria_alterna = string.Empty;
                                                                        ec.genEmpresa.telefono = txtNumeroTelefono.Text.Equals(lblNumeroTelefono.Text) ? string.Empty : txtNumeroTelefono.Text;
                                                                        ec.genEmpresa.telefono_alterno = txtNumeroTelefonoAlterno.Text.Equals(lblNumeroTelefonoAlterno.Text) ? string.Empty : txtNumeroTelefonoAlterno.Text;
                                                                        ec.genEmpresa.telefono_movil = txtNumeroCelular.Text.Equals(lblNumeroCelular.Text) ? string.Empty : txtNumeroCelular.Text;
                                                                        ec.genEmpresa.telefono_movil_alterno = txtNumeroCelularAlterno.Text.Equals(lblNumeroCelularAlterno.Text) ? string.Empty : txtNumeroCelularAlterno.Text;
                                                                        ec.genEmpresa.email = txtCorreoElectronico.Text.Equals(lblCorreoElectronico.Text) ? string.Empty : txtCorreoElectronico.Text;
                                                                        ec.genEmpresa.email_alterno = txtCorreoElectronicoAlterno.Text.Equals(lblCorreoElectronicoAlterno.Text) ? string.Empty : txtCorreoElectronicoAlterno.Text;
                                                                        ec.genEmpresa.pagina_web = txtPaginaWeb.Text.Equals(lblPaginaWeb.Text) ? string.Empty : txtPaginaWeb.Text;
                                                                        ec.genEmpresa.ruta_logotipo = string.Empty;
                                                                        if (pbLogo.Tag != null)
                                                                        {
                                                                            if (System.IO.File.Exists(pbLogo.Tag.ToString()))
                                                                            {
                                                                                string path = Modelo.Conexion.RUTA_APLICACION + @"resources\images\" + System.IO.Path.GetFileName(pbLogo.Tag.ToString());
                                                                                if (!pbLogo.Tag.ToString().Equals(path))
                                                                                {
                                                                                    if (System.IO.File.Exists(path))
                                                                                    {
                                                                                        pbLogo.Image.Dispose();
                                                                                        System.IO.File.Delete(path);
                                                                                    }
                                                                                    System.IO.File.Copy(pbLogo.Tag.ToString(), path);
                                                                                }
                                                                                ec.genEmpresa.ruta_logotipo = path;
                                                                            }
                                                                        }

                                                                        ec.genEmpresa.es_obligado_contabilidad = chkbObligadoContabilidad.Checked;
                                                                        ec.genEmpresa.leyenda_regimen = btnRegimenEmpresarial.Text.Equals(lblRegimenEmpresarial.Text) ? string.Empty : btnRegimenEmpresarial.Text;
                                                                        ec.genEmpresa.es_agente_retencion = chkbAgenteRetencion.Checked;
                                                                        ec.genEmpresa.leyenda_agente = string.Empty;
                                                                        ec.genEmpresa.resolucion_agente_retencion = txtResolucionAgenteRetencion.Text.Equals(lblResolucionAgenteRetencion.Text) ? string.Empty : txtResolucionAgenteRetencion.Text;
                                                                        ec.genEmpresa.resolucion_contribuyente_especial = txtResolucionContribuyenteEspecial.Text.Equals(lblResolucionContribuyenteEspecial.Text) ? string.Empty : txtResolucionContribuyenteEspecial.Text;
                                                                        ec.genEmpresa.contrasenia_certificado_electronico = txtContraseñaFirma.Text.Equals(lblContraseñaFirma.Text) ? string.Empty : txtContraseñaFirma.Text;
                                                                        ec.genEmpresa.ruta_certificado_electronico = btnRutaAlmacenamientoFirma.Text;
                                                                        ec.genEmpresa.ruta_comprobante_electronico = btnRutaAlmacenamientoComprobantes.Text;

                                                                        if (btnRutaFirma.Tag != null)
                                                                        {
                                                                            if (System.IO.File.Exists(btnRutaFirma.Tag.ToString()))
                                                                            {
                                                                                string path = ec.genEmpresa.ruta_certificado_electronico + @"\" + System.IO.Path.GetFileName(btnRutaFirma.Tag.ToString());
                                                                                if (!btnRutaFirma.Tag.ToString().Equals(path))
                                                                                {
                                                                                    if (System.IO.File.Exists(path))
                                                                                    {
                                                                                        System.IO.File.Delete(path);
                                                                                    }
                                                                                    System.IO.File.Copy(btnRutaFirma.Tag.ToString(), path);
                                                                                }
                                                                                ec.genEmpresa.nombre_certificado_electronico = System.IO.Path.GetFileName(btnRutaFirma.Tag.ToString());
                                                                            }

                                                                        }

                                                                        if (ec.persistir())
                                                                        {
                                                                            if (btnGrabarGeneral.Tag == null)
                                                                            {
                                                                                Controlador.Negocio.CatalogoNegocioControlador cnc = new Controlador.Negocio.CatalogoNegocioControlador();
                                                                                cnc.crearPorIdEmpresa(ec.genEmpresa.id_empresa);
                                                                            }
                                                                            btnGrabarGeneral.Tag = ec.genEmpresa.id_empresa.ToString();
                                                                            if (string.IsNullOrEmpty(ConstantesGlobales.RUC_EMPRESA) || ConstantesGlobales.RUC_EMPRESA.Equals(ec.genEmpresa.numero_identificacion))
                                                                            {
                                                                                ConstantesGlobales.RUC_EMPRESA = ec.genEmpresa.numero_identificacion;
                                                                                ConstantesGlobales.RAZON_SOCIAL_EMPRESA = ec.genEmpresa.razon_social;
                                                                                ConstantesGlobales.NOMBRE_COMERCIAL_EMPRESA = ec.genEmpresa.nombre_comercial;
                                                                                ConstantesGlobales.ID_PAIS = ec.genEmpresa.gen_division_geografica.gen_division_geografica_padre.id_division_geografica_padre.Value;
                                                                                FormBase.eventoActivatedInformacionEmpresa = true;
                                                                            }
                                                                            MessageBox.Show(null, "Información grabada exitosamente", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                                        }
                                                                        else
                                                                        {
                                                                            MessageBox.Show(null, ec.mensaje, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void btnRutaFirma_Click(object sender, EventArgs e)
        {
            lblRutaFirma.Visible = true;
            btnRutaFirma.Text = string.Empty;
            System.Windows.Forms.OpenFileDialog Abrir = new System.Windows.Forms.OpenFileDialog();
            Abrir.Filter = "Certificados (*.p12)|*.p12|Certificados (*.pfx)|*.pfx|Todos los Archivos (*.*)|*.*";
            Abrir.Title = "Seleccione un imágen";
            if (Abrir.ShowDialog().ToString() == "OK")
            {
                btnRutaFirma.Text = System.IO.Path.GetFileName(Abrir.FileName.ToString());
                btnRutaFirma.Tag = Abrir.FileName.ToString();
                btnRutaFirma.ForeColor = Color.Black;
            }
        }

        private void btnLogotipo_Click(object sender, EventArgs e)
        {
            lblLogotipo.Visible = true;
            btnLogotipo.Text = string.Empty;
            System.Windows.Forms.OpenFileDialog Abrir = new System.Windows.Forms.OpenFileDialog();
            Abrir.Filter = "Imágenes (*.bmp)|*.bmp|Imágenes (*.jpg)|*.jpg|Imágenes (*.jpeg)|*.jpeg|Imágenes (*.png)|*.png|Imágenes (*.gif)|*.gif|Todos los Archivos (*.*)|*.*";
            Abrir.Title = "Seleccione un imágen";
            if (Abrir.ShowDialog().ToString() == "OK")
            {
                btnLogotipo.Text = System.IO.Path.GetFileName(Abrir.FileName.ToString());
                pbLogo.Tag = Abrir.FileName.ToString();
                pbLogo.Image = Image.FromFile(Abrir.FileName.ToString());
                pbLogo.SizeMode = PictureBoxSizeMode.StretchImage;
            }
        }

        private void tpServidorCorreo_Enter(object sender, EventArgs e)
        {
            btnAgregarClienteCorreo.Tag = null;
            txtRemitente.Text = string.Empty;
            txtContraseñaCorreo.Text = string.Empty;
            txtContraseñaCorreo.PasswordChar = '*';
            btnContraseñaCorreo.Image = Properties.Resources.ojoDesactivado16X16;
            btnContraseñaCorreo.Tag = "OFUSCADO";
            txtNombreCorreo.Text = string.Empty;
            txtServidorCorreo.Text = string.Empty;
            txtPuerto.Text = string.Empty;
            inicializar(tcEdicion.SelectedIndex, tcEdicion.SelectedIndex + 1);
            ClienteCorreoControlador ccc = new ClienteCorreoControlador();
            dgvListaClientesCorreo.DataSource = ccc.listarPorIdEmpresa(btnGrabarGeneral.Tag == null ? 0 : Convert.ToInt32(btnGrabarGeneral.Tag.ToString())).Select(a => new { ID = a.id_cliente_email, CORREO = a.email, CONTRASEÑA = a.contrasenia, SERVIDOR = a.servidor_email, PUERTO = a.puerto, NOMBRE = a.nombre_mostrar }).ToList();
            dgvListaClientesCorreo.Columns["CONTRASEÑA"].Visible = false;
        }
    }
}
