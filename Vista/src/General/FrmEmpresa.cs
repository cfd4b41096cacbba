/*
 * Lets the user list, pick, create and edit companies (gen_empresa) and their mail accounts in one
 * form that swaps between a search grid panel and a tab control of editing pages. The load step
 * fetches every catalog group named by the tab labels' Tags into listaCatalogoGeneral, which
 * editar, btnNuevo_Click, añadirCatalogo and txt_Leave then search instead of querying again. Each
 * field pairs a control txtX or btnX with a label lblX on the same tab: an empty field shows the
 * label's text in Silver as a prompt, and validation and saving treat Text equal to the label text
 * as empty. Selector buttons keep the chosen catalog or division entity in their Tag, and
 * btnGrabarGeneral.Tag keeps the saved company id, which marks the record as existing both for
 * saving and for the mail-account tab.
 */
using Controlador.General;
using Dto.General;
using Modelo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vista.General
{
    public partial class FrmEmpresa : Form
    {
        /// <summary>
        /// False when the form is the start-up dialog: choosing a company in the list closes it
        /// with DialogResult.OK and ID_SELECCIONADO instead of opening the company for editing.
        /// </summary>
        public bool editable { get; set; } = true;
        /// <summary>
        /// A company id set before the form is shown opens that company for editing at once.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Set by btnEditar_Click from the ID column of the current grid row, as a string; a caller
        /// that opened the form with editable false reads it after DialogResult.OK.
        /// </summary>
        public string ID_SELECCIONADO { get; set; }
        /// <summary>
        /// Tab page whose labels txt_Leave searches; -1 means the selected tab.
        /// </summary>
        private int idTabPage = -1;

        public FrmEmpresa()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order matters: the catalog list must be filled before editar runs, because editar
        /// resolves every selector button from listaCatalogoGeneral.
        /// </summary>
        private void FrmEmpresa_Load(object sender, EventArgs e)
        {
            // The catalog groups are the nemonicos kept in the labels' Tag, plus the mail servers.
            CatalogoControlador cc = new CatalogoControlador();
            // Every Label on every tab contributes its Tag, so a new selector's entries are only
            // loaded if its label's Tag holds the group nemonico; labels without a Tag add
            // nothing. SRVEMAIL is added because txt_Leave guesses mail servers from that group
            // and no label carries it.
            listaCatalogoGeneral = cc.listarPorListaCodigosGrupo(tcEdicion.TabPages.Cast<TabPage>().SelectMany(a => a.Controls.OfType<Label>()).Where(a => a.Tag != null).Select(a => a.Tag.ToString()).Concat(new[] { "SRVEMAIL" }).ToList());
            // In selection mode the same button confirms the chosen row instead of opening the
            // editor.
            btnEditar.Text = editable ? "Editar" : "Seleccionar";
            listar();
            // ID 0 means no company was requested; any other value jumps straight to editing, and
            // an id with no record changes nothing, since editar returns before touching the form.
            if (!ID.Equals(0))
            {
                editar(ID);
            }
        }

        /// <summary>
        /// Lists the companies whose identification number or names contain the search text.
        /// </summary>
        private void listar()
        {
            EmpresaControlador ec = new EmpresaControlador();
            // The anonymous type's property names become the grid's column names; btnEditar_Click
            // reads the column named ID, so that name must stay.
            dgvListaEmpresas.DataSource = ec.listarPorFiltro(txtBuscar.Text).Select(a => new { ID = a.id_empresa, IDENTIFICACIÓN = a.numero_identificacion, NOMBRE_COMERCIAL = a.nombre_comercial, RAZÓN_SOCIAL = a.razon_social }).ToList();
        }

        private void txtBuscar_TextChanged(object sender, EventArgs e)
        {
            // Every keystroke queries the controller again with the whole current text.
            listar();
        }

        private void btnEditar_Click(object sender, EventArgs e)
        {
            // With no current row, for example when the filter matches nothing, the click does
            // nothing.
            if (dgvListaEmpresas.CurrentRow != null)
            {
                ID_SELECCIONADO = dgvListaEmpresas.CurrentRow.Cells["ID"].Value.ToString();
                if (editable)
                {
                    editar(Convert.ToInt32(ID_SELECCIONADO));
                }
                else
                {
                    // Setting DialogResult on a form shown with ShowDialog closes it and returns
                    // OK to the caller, who then reads ID_SELECCIONADO.
                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Fills the tabs from the saved company. btnGrabarGeneral.Tag keeps its id for btnGrabar_Click.
        /// </summary>
        private void editar(int id)
        {
            EmpresaControlador ec = new EmpresaControlador();
            gen_empresa empresa = ec.obtenerPorId(id);
            // A missing record leaves the list showing and the tabs untouched.
            if (empresa == null)
            {
                return;
            }
            pnlLst.Visible = false;
            tcEdicion.Visible = true;
            // Besides btnGrabar_Click, btnAgregarClienteCorreo_Click requires this id before
            // adding a mail account, and tpServidorCorreo_Enter lists the accounts by it.
            btnGrabarGeneral.Tag = empresa.id_empresa.ToString();

            // The nine buttons pair by position with the eight ids below, so both arrays must stay
            // in the same order, and btnRegimenEmpresarial must stay last: index 8, past the end
            // of ids, is what switches to the lookup by name.
            Button[] botones = { btnTipoIdentificacion, btnTipoPersoneria, btnTipoContribuyente, btnMoneda, btnAmbiente, btnTipoEmision, btnVersionComprobante, btnTipoFirma, btnRegimenEmpresarial };
            int[] ids = { empresa.id_tipo_identificacion, empresa.id_tipo_personeria, empresa.id_tipo_contribuyente, empresa.id_moneda, empresa.id_ambiente_comprobante_electronico, empresa.id_tipo_emision_comprobante_electronico, empresa.id_version_comprobante_electronico, empresa.id_tipo_firma };
            for (int i = 0; i < botones.Length; i++)
            {
                // The régimen is saved only by its name (leyenda_regimen), so it is found by name.
                gen_catalogo_general row = i < ids.Length ? listaCatalogoGeneral.FirstOrDefault(a => a.id_catalogo_general.Equals(ids[i])) : listaCatalogoGeneral.FirstOrDefault(a => a.gen_catalogo_general_padre_up.nemonico.Equals(lblRegimenEmpresarial.Tag.ToString()) && a.nombre.Equals(empresa.leyenda_regimen));
                // Tag holds the entry itself, or null when the saved id is not among the loaded
                // groups; the button then gets empty Text, which inicializar turns into the Silver
                // prompt.
                botones[i].Tag = row;
                botones[i].Text = row == null ? string.Empty : row.nombre;
            }
            // Only the city is stored on the company; province and country are reached through its
            // parent links, so a city two levels under a country fills all three buttons, and a
            // company with no city leaves all three null.
            btnCiudad.Tag = empresa.gen_division_geografica;
            btnProvincia.Tag = empresa.gen_division_geografica?.gen_division_geografica_padre;
            btnPais.Tag = empresa.gen_division_geografica?.gen_division_geografica_padre?.gen_division_geografica_padre;
            foreach (Button btn in new[] { btnPais, btnProvincia, btnCiudad })
            {
                // Each Tag is either null or a gen_division_geografica set just above, so the cast
                // matches what the three assignments put there.
                btn.Text = btn.Tag == null ? string.Empty : ((gen_division_geografica)btn.Tag).nombre;
            }

            // A null value from the record leaves its text box empty, and the inicializar call at
            // the end then shows that field's prompt.
            txtNumeroIdentificacion.Text = empresa.numero_identificacion;
            txtNombreComercial.Text = empresa.nombre_comercial;
            txtRazonSocial.Text = empresa.razon_social;
            txtCallePrincipal.Text = empresa.calle_principal;
            txtNumeroLote.Text = empresa.numero_lote;
            txtCalleSecundaria.Text = empresa.calle_secundaria;
            txtNumeroTelefono.Text = empresa.telefono;
            txtNumeroTelefonoAlterno.Text = empresa.telefono_alterno;
            txtNumeroCelular.Text = empresa.telefono_movil;
            txtNumeroCelularAlterno.Text = empresa.telefono_movil_alterno;
            txtCorreoElectronico.Text = empresa.email;
            txtCorreoElectronicoAlterno.Text = empresa.email_alterno;
            txtPaginaWeb.Text = empresa.pagina_web;
            // The logo appears only when the saved path still points to an existing file;
            // otherwise the button and picture keep what they held, which btnVolver_Click clears
            // when leaving an earlier record.
            if (!string.IsNullOrEmpty(empresa.ruta_logotipo) && System.IO.File.Exists(empresa.ruta_logotipo))
            {
                btnLogotipo.Text = System.IO.Path.GetFileName(empresa.ruta_logotipo);
                pbLogo.Tag = empresa.ruta_logotipo;
                // Read through File like the screen's other paths (backslashes resolve under Mono
                // only there), and without keeping the file open for a later save to replace.
                pbLogo.Image = Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(empresa.ruta_logotipo)));
            }
            chkbObligadoContabilidad.Checked = empresa.es_obligado_contabilidad;
            chkbAgenteRetencion.Checked = empresa.es_agente_retencion;
            txtResolucionAgenteRetencion.Text = empresa.resolucion_agente_retencion;
            txtResolucionContribuyenteEspecial.Text = empresa.resolucion_contribuyente_especial;
            txtContraseñaFirma.Text = empresa.contrasenia_certificado_electronico;
            // btnGrabar_Click saves these folders from the button Text, so a company without them
            // gets the default folders btnNuevo_Click gives, not the prompt.
            btnRutaAlmacenamientoFirma.Text = string.IsNullOrEmpty(empresa.ruta_certificado_electronico) ? Conexion.RUTA_APLICACION + @"resources\vouchers\certificate" : empresa.ruta_certificado_electronico;
            // Tag mirrors Text here, as btnNuevo_Click and btnRutaAlmacenamiento_Click keep it.
            btnRutaAlmacenamientoFirma.Tag = btnRutaAlmacenamientoFirma.Text;
            btnRutaAlmacenamientoComprobantes.Text = string.IsNullOrEmpty(empresa.ruta_comprobante_electronico) ? Conexion.RUTA_APLICACION + @"resources\vouchers\authorized" : empresa.ruta_comprobante_electronico;
            btnRutaAlmacenamientoComprobantes.Tag = btnRutaAlmacenamientoComprobantes.Text;
            btnRutaFirma.Text = empresa.nombre_certificado_electronico;
            // For example, the folder "C:\certs" and the name "firma.p12" give the Tag
            // "C:\certs\firma.p12"; btnGrabar_Click builds the same path from the folder and the
            // file name, finds them equal and skips the copy. With no certificate name, Text is
            // empty and Tag null, so the button shows its prompt.
            btnRutaFirma.Tag = string.IsNullOrEmpty(empresa.nombre_certificado_electronico) ? null : empresa.ruta_certificado_electronico + @"\" + empresa.nombre_certificado_electronico;
            // All pages are repainted, not only the selected one, because the fields filled above
            // sit on several tabs and each needs its label shown or its prompt set.
            inicializar(0, tcEdicion.TabPages.Count);
        }

        /// <summary>
        /// Clears the tabs and shows the list again, so the next new company starts from the prompts.
        /// </summary>
        private void btnVolver_Click(object sender, EventArgs e)
        {
            // Text boxes are always cleared; a button is cleared only when a label named like it,
            // with lbl in place of btn, sits on the same tab, so buttons without such a label keep
            // their caption.
            foreach (TabPage tp in tcEdicion.TabPages)
            {
                foreach (Control control in tp.Controls)
                {
                    if (control is TextBox || (control is Button && tp.Controls.ContainsKey(control.Name.Replace("btn", "lbl"))))
                    {
                        control.Text = string.Empty;
                        // Text boxes keep their Tag; buttons lose the entity or path they held, so
                        // a later save sees them as unset until a new record fills them.
                        control.Tag = control is Button ? null : control.Tag;
                    }
                }
            }
            chkbObligadoContabilidad.Checked = chkbAgenteRetencion.Checked = false;
            pbLogo.Image = null;
            pbLogo.Tag = null;
            // Dropping the id makes the next save from this form insert a new company rather than
            // update this one.
            btnGrabarGeneral.Tag = null;
            tcEdicion.SelectedIndex = 0;
            tcEdicion.Visible = false;
            pnlLst.Visible = true;
            // The list is queried again so that changes saved while editing show in it.
            listar();
        }

        /// <summary>
        /// Runs txt_Leave over the fields of the tab pages desde..hasta-1, so each empty field or
        /// selector button shows its label text as a Silver prompt and each filled one shows its
        /// label.
        /// </summary>
        private void inicializar(int desde, int hasta)
        {
            // The loop variable is the idTabPage field itself, so txt_Leave, which reads that
            // field, searches the page being painted instead of the selected one.
            for (idTabPage = desde; idTabPage < hasta; idTabPage++)
            {
                foreach (Control control in tcEdicion.TabPages[idTabPage].Controls)
                {
                    // Null event args tell txt_Leave this is a repaint, so it skips the registry
                    // lookup and the mail server guess that a real Leave triggers.
                    txt_Leave(control, null);
                }
            }
            // Reset to -1 so later real Leave events search the selected tab again.
            idTabPage = -1;
        }

        /// <summary>
        /// Runs after btnNuevo_Click, so the defaults it sets show as filled fields.
        /// </summary>
        private void inicializarEdicion(object sender, EventArgs e)
        {
            // Repaints every page, so defaults set in code turn black with their labels shown and
            // empty fields get their prompts.
            inicializar(0, tcEdicion.TabPages.Count);
        }

        /// <summary>
        /// Mono raises TabPage.Enter on every focus change inside the page, which would clear the
        /// mail fields while they are typed, so the mail tab is reset when it is selected.
        /// </summary>
        private void tcEdicion_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tcEdicion.SelectedTab == tpServidorCorreo)
            {
                tpServidorCorreo_Enter(sender, e);
            }
        }

        private void txt_Enter(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // Silver marks the prompt; clearing it on entry lets the user type into an empty box,
            // while a box holding a real value keeps it.
            if (txt.ForeColor.Equals(Color.Silver))
            {
                txt.Text = string.Empty;
                txt.ForeColor = Color.Black;
            }
        }

        private void btnCatalogo_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            // The group code is the Tag of the label named like the button on the selected tab,
            // for example btnMoneda reads lblMoneda.Tag, so each catalog button must sit on the
            // same tab as its tagged label.
            añadirCatalogo(btn, tcEdicion.SelectedTab.Controls[btn.Name.Replace("btn", "lbl")].Tag.ToString());
        }

        /// <summary>
        /// Looks the identification number up in the SRI / civil registry service and fills the
        /// names and address it returns.
        /// </summary>
        private void obtenerInformacionSriRegistroCivil(string numeroIdentificacion)
        {
            ClienteServicioWeb.PorHttpWebRequest.InformacionSriRegistroCivilWS ws = new ClienteServicioWeb.PorHttpWebRequest.InformacionSriRegistroCivilWS();
            // The result maps field names to values; a null result leaves the form unchanged.
            Dictionary<string, string> informacion = ws.obtenerInformacionSriRegistroCivil(numeroIdentificacion);
            if (informacion != null)
            {
                // The keys name the text boxes of tpGeneral, plus the accounting flag.
                foreach (KeyValuePair<string, string> campo in informacion)
                {
                    // The indexer returns null for a missing name and the as cast gives null for a
                    // control that is not a TextBox, so keys without a matching text box are
                    // skipped; a key RazonSocial, for example, would fill txtRazonSocial.
                    TextBox txt = tpGeneral.Controls["txt" + campo.Key] as TextBox;
                    if (txt != null && !string.IsNullOrEmpty(campo.Value))
                    {
                        txt.Text = campo.Value;
                        // Null args paint the value as filled without starting another lookup,
                        // even when a key names the identification field itself.
                        txt_Leave(txt, null);
                    }
                }
                if (informacion.ContainsKey("ObligadoContabilidad"))
                {
                    // The comparison is exact: only "SI" checks the box, and any other value,
                    // including "si", unchecks it.
                    chkbObligadoContabilidad.Checked = informacion["ObligadoContabilidad"].Equals("SI");
                }
            }
        }

        private void btnContraseñaCorreo_Click(object sender, EventArgs e)
        {
            // Tag "OFUSCADO" means the characters are hidden; calling Equals on the literal also
            // copes with a null Tag, which counts as shown.
            bool ofuscado = "OFUSCADO".Equals(btnContraseñaCorreo.Tag);
            // '\0' turns masking off. Starting hidden, one click shows the text, sets the open-eye
            // image and clears the Tag; the next click restores '*' and OFUSCADO.
            txtContraseñaCorreo.PasswordChar = ofuscado ? '\0' : '*';
            btnContraseñaCorreo.Image = ofuscado ? Properties.Resources.ojo16X16 : Properties.Resources.ojoDesactivado16X16;
            btnContraseñaCorreo.Tag = ofuscado ? null : "OFUSCADO";
        }

        /// <summary>
        /// Adds a mail account to the saved company, or saves the one opened from the list; the
        /// company must be saved first.
        /// </summary>
        private void btnAgregarClienteCorreo_Click(object sender, EventArgs e)
        {
            // Accounts are tied to the company by id_empresa, so a company not yet saved, with no
            // id in the Tag, cannot have one.
            if (btnGrabarGeneral.Tag == null)
            {
                MessageBox.Show(null, "Grabe primero la empresa", "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // The four fields are checked in this order and the first empty or prompt one stops
            // the save, using its label text as the message and moving the caret to it; the
            // display name is optional.
            foreach (TextBox txt in new[] { txtRemitente, txtContraseñaCorreo, txtServidorCorreo, txtPuerto })
            {
                if (string.IsNullOrEmpty(txt.Text) || txt.ForeColor.Equals(Color.Silver))
                {
                    MessageBox.Show(null, tpServidorCorreo.Controls[txt.Name.Replace("txt", "lbl")].Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    txt.Select();
                    return;
                }
            }
            ClienteCorreoControlador ccc = new ClienteCorreoControlador();
            // The account chosen in the list (its id in the button's Tag) is edited; otherwise one is added.
            if (btnAgregarClienteCorreo.Tag == null || ccc.obtenerPorId(Convert.ToInt32(btnAgregarClienteCorreo.Tag)) == null)
            {
                ccc.genClienteEmail = new gen_cliente_email() { fecha_crea = DateTime.Now, id_empresa = Convert.ToInt32(btnGrabarGeneral.Tag.ToString()), mensaje_defecto = string.Empty };
            }
            ccc.genClienteEmail.fecha_actualiza = DateTime.Now;
            ccc.genClienteEmail.email = txtRemitente.Text;
            // The login user is always the sender address; the form has no separate user field.
            ccc.genClienteEmail.usuario = txtRemitente.Text;
            ccc.genClienteEmail.contrasenia = txtContraseñaCorreo.Text;
            ccc.genClienteEmail.servidor_email = txtServidorCorreo.Text;
            ccc.genClienteEmail.puerto = txtPuerto.Text;
            // A prompt in the optional display name saves as an empty string.
            ccc.genClienteEmail.nombre_mostrar = txtNombreCorreo.ForeColor.Equals(Color.Silver) ? string.Empty : txtNombreCorreo.Text;
            if (ccc.persistir())
            {
                // Resetting the tab clears the fields, drops the account id so the next save adds,
                // and reloads the list with the change.
                tpServidorCorreo_Enter(sender, e);
            }
            else
            {
                MessageBox.Show(null, ccc.mensaje, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Opens the mail account double-clicked in the list for editing: its fields fill the
        /// tab and btnAgregarClienteCorreo.Tag keeps its id.
        /// </summary>
        private void dgvListaClientesCorreo_DoubleClick(object sender, EventArgs e)
        {
            if (dgvListaClientesCorreo.CurrentRow != null)
            {
                DataGridViewRow fila = dgvListaClientesCorreo.CurrentRow;
                // Keeping the id makes the next btnAgregarClienteCorreo_Click update this account
                // instead of adding one.
                btnAgregarClienteCorreo.Tag = fila.Cells["ID"].Value.ToString();
                TextBox[] campos = { txtRemitente, txtContraseñaCorreo, txtServidorCorreo, txtPuerto, txtNombreCorreo };
                // The names match the anonymous type built in tpServidorCorreo_Enter, including
                // CONTRASEÑA, whose column is hidden but still holds the value read here.
                string[] columnas = { "CORREO", "CONTRASEÑA", "SERVIDOR", "PUERTO", "NOMBRE" };
                for (int i = 0; i < campos.Length; i++)
                {
                    // A null cell becomes an empty string, and txt_Leave with null args then shows
                    // that field's prompt instead.
                    campos[i].Text = fila.Cells[columnas[i]].Value?.ToString() ?? string.Empty;
                    txt_Leave(campos[i], null);
                }
            }
        }

        /// <summary>
        /// Filled once in FrmEmpresa_Load with the children of every catalog group in use; nothing
        /// reloads it while the form is open, so entries added elsewhere meanwhile are not offered.
        /// </summary>
        List<gen_catalogo_general> listaCatalogoGeneral;

        /// <summary>
        /// Starts a new company record. Each selector button's Text shows the catalog entry's
        /// nombre, and its Tag holds the entry itself. An entry is found by the parent catalog
        /// nemonico stored in the matching label's Tag plus a fixed child nemonico. Every label Tag
        /// must be set and every default must exist in listaCatalogoGeneral, otherwise ToString or
        /// .nombre throws a NullReferenceException.
        /// </summary>
        private void btnNuevo_Click(object sender, EventArgs e)
        {
            // The record list is hidden and the editing tabs are shown in its place.
            this.pnlLst.Visible = false;
            this.tcEdicion.Visible = true;
            /*CONFIGURACIÓN GENERAL - RIGHT*/
            this.btnGrabarGeneral.Tag = null;
            /*CONFIGURACIÓN GENERAL - LEFT*/
            this.btnTipoIdentificacion.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoIdentificacion.Tag.ToString()) && a.nemonico.Equals("RUC")).FirstOrDefault().nombre;
            // The Tag holds the same entry the line above took its nombre from; btnGrabar_Click
            // reads the ids only from the Tags.
            this.btnTipoIdentificacion.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoIdentificacion.Tag.ToString()) && a.nemonico.Equals("RUC")).FirstOrDefault();

            this.btnTipoPersoneria.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoPersoneria.Tag.ToString()) && a.nemonico.Equals("NAT")).FirstOrDefault().nombre;
            this.btnTipoPersoneria.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoPersoneria.Tag.ToString()) && a.nemonico.Equals("NAT")).FirstOrDefault();

            this.btnTipoContribuyente.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoContribuyente.Tag.ToString()) && a.nemonico.Equals("NOR")).FirstOrDefault().nombre;
            this.btnTipoContribuyente.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoContribuyente.Tag.ToString()) && a.nemonico.Equals("NOR")).FirstOrDefault();

            // For the régimen the Text also matters: btnGrabar_Click saves it as leyenda_regimen,
            // and editar finds the entry again by that name.
            this.btnRegimenEmpresarial.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblRegimenEmpresarial.Tag.ToString()) && a.nemonico.Equals("REGGEN")).FirstOrDefault().nombre;
            this.btnRegimenEmpresarial.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblRegimenEmpresarial.Tag.ToString()) && a.nemonico.Equals("REGGEN")).FirstOrDefault();

            // Each default pairs a parent group, read from the label's Tag, with a child nemonico;
            // changing a default means changing only that child code.
            this.btnMoneda.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblMoneda.Tag.ToString()) && a.nemonico.Equals("USD")).FirstOrDefault().nombre;
            this.btnMoneda.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblMoneda.Tag.ToString()) && a.nemonico.Equals("USD")).FirstOrDefault();

            /*SISTEMA DE FACTURACIÓN ELECTRÓNICA*/
            this.btnAmbiente.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblAmbiente.Tag.ToString()) && a.nemonico.Equals("PRO")).FirstOrDefault().nombre;
            // The electronic-invoicing defaults go on the tab whose labels carry those groups;
            // btnGrabar_Click validates them after the general ones.
            this.btnAmbiente.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblAmbiente.Tag.ToString()) && a.nemonico.Equals("PRO")).FirstOrDefault();

            this.btnVersionComprobante.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblVersionComprobante.Tag.ToString()) && a.nemonico.Equals("VSCE1.1.0")).FirstOrDefault().nombre;
            this.btnVersionComprobante.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblVersionComprobante.Tag.ToString()) && a.nemonico.Equals("VSCE1.1.0")).FirstOrDefault();

            // "NOR" is also the default for contribuyente, but the lookup is filtered by a
            // different parent catalog, so this resolves to a separate entry.
            this.btnTipoEmision.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoEmision.Tag.ToString()) && a.nemonico.Equals("NOR")).FirstOrDefault().nombre;
            this.btnTipoEmision.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoEmision.Tag.ToString()) && a.nemonico.Equals("NOR")).FirstOrDefault();

            this.btnTipoFirma.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoFirma.Tag.ToString()) && a.nemonico.Equals("PFX")).FirstOrDefault().nombre;
            this.btnTipoFirma.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoFirma.Tag.ToString()) && a.nemonico.Equals("PFX")).FirstOrDefault();

            // The subfolder is appended with no separator, so RUTA_APLICACION must end in a
            // backslash. For example, "C:\App\" gives "C:\App\resources\vouchers\certificate".
            // Text shows the path and Tag holds the value that is read back.
            this.btnRutaAlmacenamientoFirma.Text = Conexion.RUTA_APLICACION + @"resources\vouchers\certificate";
            this.btnRutaAlmacenamientoFirma.Tag = Conexion.RUTA_APLICACION + @"resources\vouchers\certificate";
            this.btnRutaAlmacenamientoComprobantes.Text = Conexion.RUTA_APLICACION + @"resources\vouchers\authorized";
            // These are the same default folders editar uses for a company saved without them, so
            // both paths agree.
            this.btnRutaAlmacenamientoComprobantes.Tag = Conexion.RUTA_APLICACION + @"resources\vouchers\authorized";
        }

        /// <summary>
        /// Shared by both storage-folder buttons; the sender identifies which one to update. If the
        /// dialog is cancelled, the button's existing path, Tag and color are left unchanged.
        /// </summary>
        private void btnRutaAlmacenamiento_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            using FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            // Passing this makes the form the dialog's owner, so the dialog stays modal to it.
            if (folderBrowserDialog.ShowDialog(this).Equals(DialogResult.OK))
            {
                button.Text = folderBrowserDialog.SelectedPath;
                button.Tag = folderBrowserDialog.SelectedPath;
                // Black replaces any Silver prompt color; btnGrabar_Click stores the Text, so the
                // folder picked here is what gets saved.
                button.ForeColor = System.Drawing.Color.Black;
            }
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            // components is the container for the form's designer components; it is disposed only
            // when disposing is true, and base.Dispose still runs in both cases.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// pnlLst and tcEdicion take turns: editar and btnNuevo_Click hide the list panel and show
        /// the tabs, and btnVolver_Click does the reverse.
        /// </summary>
        private Panel pnlLst;
        private TabControl tcEdicion;
        private Label lblAmbiente;
        private Button btnAmbiente;
        private Label lblMoneda;
        private Button btnMoneda;
        private System.ComponentModel.IContainer components;
        private Label lblTipoIdentificacion;
        private Button btnTipoIdentificacion;
        private Button btnGrabarGeneral;
        private Label lblTipoPersoneria;
        private Button btnTipoPersoneria;
        private Label lblRegimenEmpresarial;
        private Button btnRegimenEmpresarial;
        private Label lblTipoFirma;
        private Button btnTipoFirma;
        private Label lblVersionComprobante;
        private Button btnVersionComprobante;
        private Label lblTipoEmision;
        private Button btnTipoEmision;
        private Label lblTipoContribuyente;
        private Button btnTipoContribuyente;

        /// <summary>
        /// The two folder buttons' Text is what btnGrabar_Click saves as the certificate and
        /// voucher folders, and the certificate copy goes into the first.
        /// </summary>
        private Button btnRutaAlmacenamientoComprobantes;
        private Button btnRutaAlmacenamientoFirma;

        private void txt_Leave(object sender, EventArgs e)
        {
            // Text boxes and image-less buttons follow the same prompt rule; any other control
            // passes through unchanged.
            if (sender is TextBox)
            {
                TextBox txt = (TextBox)sender;
                // The label is named with lbl in place of txt and searched on the page inicializar
                // is painting, or else on the selected tab; every text box that reaches here needs
                // such a label on that page.
                Label lbl = tcEdicion.TabPages[idTabPage.Equals(-1) ? tcEdicion.SelectedIndex : idTabPage].Controls.OfType<Label>().FirstOrDefault(x => x.Name.Equals(txt.Name.Replace("txt", "lbl")));

                // An empty box takes the label's text as a Silver prompt and hides the label, so
                // the caption is not shown twice.
                if (txt.Text.Equals(string.Empty))
                {
                    txt.Text = lbl.Text;
                    txt.ForeColor = Color.Silver;
                    lbl.Visible = false;
                }
                else
                {
                    // Text equal to the label is the prompt itself and is left as is; any other
                    // text is a real value, shown black with its label visible above it.
                    if (!txt.Text.Equals(lbl.Text))
                    {
                        txt.ForeColor = Color.Black;
                        lbl.Visible = true;
                        // Only a real Leave, with non-null args, on the identification field
                        // queries the registry service, so filling the field in code never calls
                        // it.
                        if (txt.Name.Equals(txtNumeroIdentificacion.Name) && e != null)
                        {
                            obtenerInformacionSriRegistroCivil(txt.Text);
                        }

                        if (txt.Name.Equals(txtRemitente.Name) && e != null)
                        {
                            // Server and port go back to their prompts before the guess, so a
                            // previous guess never survives a changed address.
                            txtServidorCorreo.ForeColor = txtPuerto.ForeColor = Color.Silver;
                            txtServidorCorreo.Text = lblServidorCorreo.Text;
                            txtPuerto.Text = lblPuerto.Text;
                            gen_catalogo_general rowSrv = listaCatalogoGeneral.FirstOrDefault(a => a.gen_catalogo_general_padre_up.nemonico.Equals("SRVEMAIL") && txtRemitente.Text.Contains("@") && a.nemonico.ToUpper().Equals(txtRemitente.Text.Split('@')[1].Split('.')[0].ToUpper()));
                            if (rowSrv != null)
                            {
                                txtServidorCorreo.ForeColor = txtPuerto.ForeColor = Color.Black;
                                txtServidorCorreo.Text = rowSrv.nombre;
                                // A found server entry keeps the host in nombre and the port in
                                // codigo.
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
                    // The password eye button has an image and no prompt of its own.
                    if (btn.Image == null)
                    {
                        // Buttons with no label named like them on the searched page, lbl in place
                        // of btn, are left untouched.
                        Label lbl = tcEdicion.TabPages[idTabPage.Equals(-1) ? tcEdicion.SelectedIndex : idTabPage].Controls.OfType<Label>().FirstOrDefault(x => x.Name.Equals(btn.Name.Replace("btn", "lbl")));
                        if (btn.Text.Equals(string.Empty) && lbl != null)
                        {
                            btn.Text = lbl.Text;
                            btn.ForeColor = Color.Silver;
                            lbl.Visible = false;
                        }
                        else
                        {
                            if (lbl != null)
                            {
                                // A button whose Text equals its label already shows the prompt
                                // and keeps its Silver color.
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
            using FrmCatalogo frmCatalogo = new FrmCatalogo()
            {
                WindowState = FormWindowState.Normal,
                StartPosition = FormStartPosition.CenterScreen,
                ORIGEN = this.GetType().ToString(),
                Opacity = 0.95,
                CODIGO_GRUPO_CATALOGO = codigoGrupoCatalogo,
                listaCatalogoGeneral = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(codigoGrupoCatalogo)).ToList(),
                Size = new Size(880, 480)
            };
            // The label is looked up on the selected tab, so the clicked button and its label must
            // share that tab.
            Label lbl = tcEdicion.TabPages[tcEdicion.SelectedIndex].Controls.OfType<Label>().FirstOrDefault(x => x.Name.Equals(btn.Name.Replace("btn", "lbl")));
            // The picker only offers the entries of this group, filtered above from the loaded
            // list.
            if (frmCatalogo.ShowDialog().Equals(DialogResult.OK))
            {
                if (frmCatalogo.ID_SELECCIONADO != null)
                {
                    // The chosen id is matched against the full list; an id not found there sets a
                    // null Tag and puts the prompt back.
                    gen_catalogo_general row = listaCatalogoGeneral.FirstOrDefault(a => a.id_catalogo_general.Equals(Convert.ToInt32(frmCatalogo.ID_SELECCIONADO)));
                    btn.Tag = row;
                    btn.ForeColor = row != null ? Color.Black : Color.Silver;
                    btn.Text = row == null ? lbl.Text : row.nombre;
                    lbl.Visible = row != null;
                }
            }
            else
            {
                // Cancelling shows the prompt again even if an entry had been chosen before.
                btn.ForeColor = Color.Silver;
                btn.Text = lbl.Text;
                lbl.Visible = false;
            }
        }

        private void btnDivisionGeografica_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            // Text and Tag are cleared before the picker opens, so closing it without a choice
            // leaves this division unset.
            btn.Text = string.Empty;
            // The three division buttons and their labels live on tpGeneral, whichever tab is
            // selected.
            Label lbl = tcEdicion.TabPages["tpGeneral"].Controls.OfType<Label>().FirstOrDefault(x => x.Name.Equals(btn.Name.Replace("btn", "lbl")));
            lbl.Visible = true;
            using FrmDivisionGeografica frmDivisionGeografica = new FrmDivisionGeografica()
            {
                WindowState = FormWindowState.Normal,
                StartPosition = FormStartPosition.CenterScreen,
                ORIGEN = this.GetType().ToString(),
                Opacity = 0.95,
                Size = new Size(880, 480)
            };

            btn.Tag = null;
            // A country lists the top-level divisions (idPadre null), a province the children of
            // the chosen country, and a city the children of the chosen province; a missing parent
            // restores the prompt and warns instead of opening the picker.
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
                if (frmDivisionGeografica.ID_SELECCIONADO != null)
                {
                    DivisionGeograficaControlador dgc = new DivisionGeograficaControlador();
                    // The division is loaded by id so the Tag holds an entity with parent links,
                    // which btnGrabar_Click follows from city to province to country for ID_PAIS.
                    gen_division_geografica row = dgc.obtenerPorId(Convert.ToInt64(frmDivisionGeografica.ID_SELECCIONADO));
                    btn.Tag = row;
                    btn.ForeColor = row != null ? Color.Black : Color.Silver;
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

            // Checks run in a fixed order and stop at the first failure, which shows that field's
            // label text, switches to its tab and focuses it; the general tab's fields come before
            // the SRI tab's.
            if (btnTipoIdentificacion.Tag == null)
            {
                MessageBox.Show(null, lblTipoIdentificacion.Text, "Información", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                tcEdicion.SelectTab(tpGeneral.Name);
                btnTipoIdentificacion.Focus();
            }
            else
            {
                // Text equal to its label is the unfilled prompt, so it fails just like an empty
                // box.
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
                                                                // The certificate needs a file name in the button;
                                                                // the prompt text counts as missing.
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
                                                                        // The return value is not used: the code reads the
                                                                        // loaded record from genEmpresa, and when that is
                                                                        // null, as for no id (0), a new record with a
                                                                        // creation date is started.
                                                                        ec.obtenerPorId(btnGrabarGeneral.Tag == null ? 0 : Convert.ToInt32(btnGrabarGeneral.Tag.ToString()));
                                                                        if (ec.genEmpresa == null)
                                                                        {
                                                                            ec.genEmpresa = new gen_empresa() { fecha_crea = DateTime.Now };
                                                                        }

                                                                        ec.genEmpresa.fecha_actualiza = DateTime.Now;
                                                                        // The checks above guarantee every selector Tag read
                                                                        // here is set; each id comes from the entity in the
                                                                        // Tag, not from the button Text.
                                                                        ec.genEmpresa.id_tipo_personeria = ((gen_catalogo_general)btnTipoPersoneria.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_tipo_contribuyente = ((gen_catalogo_general)btnTipoContribuyente.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_tipo_identificacion = ((gen_catalogo_general)btnTipoIdentificacion.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_ciudad = ((gen_division_geografica)btnCiudad.Tag).id_division_geografica;
                                                                        ec.genEmpresa.id_moneda = ((gen_catalogo_general)btnMoneda.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_ambiente_comprobante_electronico = ((gen_catalogo_general)btnAmbiente.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_tipo_emision_comprobante_electronico = ((gen_catalogo_general)btnTipoEmision.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_version_comprobante_electronico = ((gen_catalogo_general)btnVersionComprobante.Tag).id_catalogo_general;
                                                                        ec.genEmpresa.id_tipo_firma = ((gen_catalogo_general)btnTipoFirma.Tag).id_catalogo_general;
                                                                        // Each text field saves an empty string in place of
                                                                        // its prompt, so a prompt never reaches the
                                                                        // database.
                                                                        ec.genEmpresa.numero_identificacion = txtNumeroIdentificacion.Text.Equals(lblNumeroIdentificacion.Text) ? string.Empty : txtNumeroIdentificacion.Text;
                                                                        ec.genEmpresa.nombre_comercial = txtNombreComercial.Text.Equals(lblNombreComercial.Text) ? string.Empty : txtNombreComercial.Text;
                                                                        ec.genEmpresa.razon_social = txtRazonSocial.Text.Equals(lblRazonSocial.Text) ? string.Empty : txtRazonSocial.Text;
                                                                        ec.genEmpresa.calle_principal = txtCallePrincipal.Text.Equals(lblCallePrincipal.Text) ? string.Empty : txtCallePrincipal.Text;
                                                                        ec.genEmpresa.numero_lote = txtNumeroLote.Text.Equals(lblNumeroLote.Text) ? string.Empty : txtNumeroLote.Text;
                                                                        ec.genEmpresa.calle_secundaria = txtCalleSecundaria.Text.Equals(lblCalleSecundaria.Text) ? string.Empty : txtCalleSecundaria.Text;
                                                                        // These fields have no control on this form and are
                                                                        // always saved empty.
                                                                        ec.genEmpresa.calle_secundaria_alterna = string.Empty;
                                                                        ec.genEmpresa.telefono = txtNumeroTelefono.Text.Equals(lblNumeroTelefono.Text) ? string.Empty : txtNumeroTelefono.Text;
                                                                        ec.genEmpresa.telefono_alterno = txtNumeroTelefonoAlterno.Text.Equals(lblNumeroTelefonoAlterno.Text) ? string.Empty : txtNumeroTelefonoAlterno.Text;
                                                                        ec.genEmpresa.telefono_movil = txtNumeroCelular.Text.Equals(lblNumeroCelular.Text) ? string.Empty : txtNumeroCelular.Text;
                                                                        ec.genEmpresa.telefono_movil_alterno = txtNumeroCelularAlterno.Text.Equals(lblNumeroCelularAlterno.Text) ? string.Empty : txtNumeroCelularAlterno.Text;
                                                                        ec.genEmpresa.email = txtCorreoElectronico.Text.Equals(lblCorreoElectronico.Text) ? string.Empty : txtCorreoElectronico.Text;
                                                                        ec.genEmpresa.email_alterno = txtCorreoElectronicoAlterno.Text.Equals(lblCorreoElectronicoAlterno.Text) ? string.Empty : txtCorreoElectronicoAlterno.Text;
                                                                        ec.genEmpresa.pagina_web = txtPaginaWeb.Text.Equals(lblPaginaWeb.Text) ? string.Empty : txtPaginaWeb.Text;
                                                                        // Starts empty so that no logo, or a logo file no
                                                                        // longer on disk, saves no path.
                                                                        ec.genEmpresa.ruta_logotipo = string.Empty;
                                                                        if (pbLogo.Tag != null)
                                                                        {
                                                                            if (System.IO.File.Exists(pbLogo.Tag.ToString()))
                                                                            {
                                                                                // Example: a logo at "D:\img\logo.png" is saved as
                                                                                // RUTA_APLICACION + "resources\images\logo.png"; a
                                                                                // logo already in that folder equals path and is not
                                                                                // copied onto itself.
                                                                                string path = Modelo.Conexion.RUTA_APLICACION + @"resources\images\" + System.IO.Path.GetFileName(pbLogo.Tag.ToString());
                                                                                if (!pbLogo.Tag.ToString().Equals(path))
                                                                                {
                                                                                    if (System.IO.File.Exists(path))
                                                                                    {
                                                                                        // The picture box shows the chosen file, not the one
                                                                                        // replaced here: the image read from that one was
                                                                                        // released when the new logo was chosen.
                                                                                        System.IO.File.Delete(path);
                                                                                    }
                                                                                    // File.Copy without the overwrite flag fails on an
                                                                                    // existing target, which is why any file already at
                                                                                    // path is deleted first.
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
                                                                        // The folders come from the button Text, which
                                                                        // editar and btnNuevo_Click fill with a default when
                                                                        // none is chosen.
                                                                        ec.genEmpresa.ruta_certificado_electronico = btnRutaAlmacenamientoFirma.Text;
                                                                        ec.genEmpresa.ruta_comprobante_electronico = btnRutaAlmacenamientoComprobantes.Text;

                                                                        if (btnRutaFirma.Tag != null)
                                                                        {
                                                                            if (System.IO.File.Exists(btnRutaFirma.Tag.ToString()))
                                                                            {
                                                                                // The certificate is copied into the storage folder
                                                                                // under its own file name; one loaded by editar
                                                                                // already has this path, so it is not copied again.
                                                                                string path = ec.genEmpresa.ruta_certificado_electronico + @"\" + System.IO.Path.GetFileName(btnRutaFirma.Tag.ToString());
                                                                                if (!btnRutaFirma.Tag.ToString().Equals(path))
                                                                                {
                                                                                    if (System.IO.File.Exists(path))
                                                                                    {
                                                                                        System.IO.File.Delete(path);
                                                                                    }
                                                                                    System.IO.File.Copy(btnRutaFirma.Tag.ToString(), path);
                                                                                }
                                                                                // Only the file name is saved; editar rebuilds the
                                                                                // full path from the folder. If the source file is
                                                                                // gone, the name keeps the value the record already
                                                                                // had.
                                                                                ec.genEmpresa.nombre_certificado_electronico = System.IO.Path.GetFileName(btnRutaFirma.Tag.ToString());
                                                                            }

                                                                        }

                                                                        // persistir reports success as a bool; on failure
                                                                        // its ec.mensaje is shown and the form stays as it
                                                                        // is.
                                                                        if (ec.persistir())
                                                                        {
                                                                            // The Tag is still null only on the first save of a
                                                                            // new company, so the company's business catalog is
                                                                            // created exactly once.
                                                                            if (btnGrabarGeneral.Tag == null)
                                                                            {
                                                                                Controlador.Negocio.CatalogoNegocioControlador cnc = new Controlador.Negocio.CatalogoNegocioControlador();
                                                                                cnc.crearPorIdEmpresa(ec.genEmpresa.id_empresa);
                                                                            }
                                                                            // From now on saves from this form update this
                                                                            // record, and the mail tab can add accounts to it.
                                                                            btnGrabarGeneral.Tag = ec.genEmpresa.id_empresa.ToString();
                                                                            // The global company values follow this company only
                                                                            // when none is set yet or it has the same
                                                                            // identification number; saving any other company
                                                                            // leaves them.
                                                                            if (string.IsNullOrEmpty(ConstantesGlobales.RUC_EMPRESA) || ConstantesGlobales.RUC_EMPRESA.Equals(ec.genEmpresa.numero_identificacion))
                                                                            {
                                                                                ConstantesGlobales.RUC_EMPRESA = ec.genEmpresa.numero_identificacion;
                                                                                ConstantesGlobales.RAZON_SOCIAL_EMPRESA = ec.genEmpresa.razon_social;
                                                                                ConstantesGlobales.NOMBRE_COMERCIAL_EMPRESA = ec.genEmpresa.nombre_comercial;
                                                                                // A new company is a plain object that does not load its city, so the country comes from the chosen city.
                                                                                ConstantesGlobales.ID_PAIS = ((gen_division_geografica)btnCiudad.Tag).gen_division_geografica_padre.id_division_geografica_padre.Value;
                                                                                // Raised so FormBase picks up the changed company
                                                                                // information.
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
            // The label shows and the Text clears while the dialog is open; a cancel leaves the
            // Text empty, which btnGrabar_Click then rejects as a missing certificate.
            lblRutaFirma.Visible = true;
            btnRutaFirma.Text = string.Empty;
            using System.Windows.Forms.OpenFileDialog Abrir = new System.Windows.Forms.OpenFileDialog();
            Abrir.Filter = "Certificados (*.p12)|*.p12|Certificados (*.pfx)|*.pfx|Todos los Archivos (*.*)|*.*";
            Abrir.Title = "Seleccione un imágen";
            // ShowDialog returns a DialogResult, and its enum name "OK" is compared as a string.
            if (Abrir.ShowDialog().ToString() == "OK")
            {
                btnRutaFirma.Text = System.IO.Path.GetFileName(Abrir.FileName);
                // Tag keeps the full source path, which btnGrabar_Click copies into the
                // certificate folder.
                btnRutaFirma.Tag = Abrir.FileName;
                btnRutaFirma.ForeColor = Color.Black;
            }
        }

        private void btnLogotipo_Click(object sender, EventArgs e)
        {
            // Same pattern as btnRutaFirma_Click: label shown and Text cleared until a file is
            // chosen.
            lblLogotipo.Visible = true;
            btnLogotipo.Text = string.Empty;
            using System.Windows.Forms.OpenFileDialog Abrir = new System.Windows.Forms.OpenFileDialog();
            Abrir.Filter = "Imágenes (*.bmp)|*.bmp|Imágenes (*.jpg)|*.jpg|Imágenes (*.jpeg)|*.jpeg|Imágenes (*.png)|*.png|Imágenes (*.gif)|*.gif|Todos los Archivos (*.*)|*.*";
            Abrir.Title = "Seleccione un imágen";
            if (Abrir.ShowDialog().ToString() == "OK")
            {
                btnLogotipo.Text = System.IO.Path.GetFileName(Abrir.FileName);
                // pbLogo.Tag holds the source path that btnGrabar_Click copies under
                // resources\images.
                pbLogo.Tag = Abrir.FileName;
                // The image shown before is released with its file.
                Image anterior = pbLogo.Image;
                // Image.FromFile keeps the file open for as long as the image lives.
                pbLogo.Image = Image.FromFile(Abrir.FileName);
                anterior?.Dispose();
                // Stretching fills the picture box whatever the image's aspect ratio.
                pbLogo.SizeMode = PictureBoxSizeMode.StretchImage;
            }
        }

        private void tpServidorCorreo_Enter(object sender, EventArgs e)
        {
            // Dropping the account id makes the next add create a new account.
            btnAgregarClienteCorreo.Tag = null;
            txtRemitente.Text = string.Empty;
            txtContraseñaCorreo.Text = string.Empty;
            txtContraseñaCorreo.PasswordChar = '*';
            btnContraseñaCorreo.Image = Properties.Resources.ojoDesactivado16X16;
            // Masked with Tag OFUSCADO, the state btnContraseñaCorreo_Click expects for hidden
            // text.
            btnContraseñaCorreo.Tag = "OFUSCADO";
            txtNombreCorreo.Text = string.Empty;
            txtServidorCorreo.Text = string.Empty;
            txtPuerto.Text = string.Empty;
            // Only the selected page is repainted, so it must be the mail tab for txt_Leave to
            // find that tab's labels.
            inicializar(tcEdicion.SelectedIndex, tcEdicion.SelectedIndex + 1);
            ClienteCorreoControlador ccc = new ClienteCorreoControlador();
            // A company not yet saved asks for id 0, which lists its accounts as none.
            dgvListaClientesCorreo.DataSource = ccc.listarPorIdEmpresa(btnGrabarGeneral.Tag == null ? 0 : Convert.ToInt32(btnGrabarGeneral.Tag.ToString())).Select(a => new { ID = a.id_cliente_email, CORREO = a.email, CONTRASEÑA = a.contrasenia, SERVIDOR = a.servidor_email, PUERTO = a.puerto, NOMBRE = a.nombre_mostrar }).ToList();
            // The password column is only hidden; dgvListaClientesCorreo_DoubleClick still reads
            // it into the form.
            dgvListaClientesCorreo.Columns["CONTRASEÑA"].Visible = false;
        }
    }
}
