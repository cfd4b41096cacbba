/*
 * Drives the company maintenance form from end to end against the shared test database. The tests
 * call its handlers and read its controls by name through the EmpresaApoyo helpers. Each test
 * opens the form with AbrirEmpresa, usually presses Nuevo, and sets control Text or Tag the way
 * the pickers would. It then checks the messages the action produced and the rows stored through
 * the controllers. The form writes process-wide state (ConstantesGlobales and FormBase's static
 * flag), so a test that checks that state sets it first. Rows are found afterwards by
 * identification number or id, never by position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Controlador.General;
using Controlador.Negocio;
using Dto.General;
using Modelo;
using Vista;
using Vista.General;
using Xunit;
using static Tests.Vista.EmpresaApoyo;

namespace Tests.Vista
{
    /// <summary>The company screen as a user drives it: save, required fields, pickers, mail accounts, list.</summary>
    [Collection("BaseDatos")]
    public class FrmEmpresaTests
    {
        /// <summary>
        /// The shared BaseDatos fixture must report the database as created; every test here needs
        /// its seed data, so failing here makes that cause plain.
        /// </summary>
        public FrmEmpresaTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
        }

        /// <summary>
        /// Walks the hierarchy country, then province, then city, each step filtered by the parent
        /// id found before it; Single fails loudly if the seed data has zero or several matches at
        /// any level.
        /// </summary>
        static gen_division_geografica guayaquil()
        {
            var dgc = new DivisionGeograficaControlador();
            var pais = dgc.listarPorIdPadrePorFiltro(null, "ECUADOR").Single();
            return dgc.listarPorIdPadrePorFiltro(dgc.obtenerPorNombrePorIdPadre("GUAYAS", pais.id_division_geografica).id_division_geografica, "GUAYAQUIL").Single();
        }

        [Fact]
        public void grabar_empresa_nueva_y_editarla()
        {
            // No company is active yet, as when the start-up picker's Nuevo is used.
            ConstantesGlobales.RUC_EMPRESA = string.Empty;
            // Reset so that the check after FormBase_Activated below starts from a known value and
            // not from what an earlier test left.
            FormBase.eventoActivatedInformacionEmpresa = false;
            // Ticks make the file names unique per run, so a leftover copy from an earlier run is
            // not picked up instead of this one.
            string carpeta = Apoyo.carpetaTemporal(), sufijo = DateTime.Now.Ticks.ToString();
            string certificado = carpeta + "firma" + sufijo + ".p12", logo = carpeta + "logo" + sufijo + ".png";
            // The certificate holds plain text and is not a real PKCS#12 file; the save below is
            // still expected to succeed, so saving does not reject it for its content.
            File.WriteAllText(certificado, "p12");
            // A real 16×16 PNG, because Image.FromFile below must decode it; its width is checked
            // again after the second save.
            using (var imagen = new Bitmap(16, 16)) imagen.Save(logo, System.Drawing.Imaging.ImageFormat.Png);
            using (FrmEmpresa frm = AbrirEmpresa())
            {
                // Nuevo clears the form and fills its defaults; the save below relies on those
                // defaults for the SRI fields this test never sets.
                Campo<Button>(frm, "btnNuevo").PerformClick();
                // The taxpayer lookup fills the names and address when the number is typed.
                TextBox ruc = Campo<TextBox>(frm, "txtNumeroIdentificacion");
                ruc.Text = "0992339411001";
                // The handler is invoked directly because focus never leaves the box in a test,
                // and leaving the box is what triggers the taxpayer lookup.
                Invocar(frm, "txt_Leave", ruc, EventArgs.Empty);
                Assert.Equal("COSTA VERDE", Campo<TextBox>(frm, "txtNombreComercial").Text);
                Assert.True(Campo<CheckBox>(frm, "chkbObligadoContabilidad").Checked);

                gen_division_geografica ciudad = guayaquil();
                // Setting Tag is what a choice in the city picker does; the button text is left
                // alone, so the stored id_ciudad proves the save reads the Tag.
                Campo<Button>(frm, "btnCiudad").Tag = ciudad;
                Campo<Button>(frm, "btnRutaFirma").Text = Path.GetFileName(certificado);
                // The certificate button carries the file name as Text and the full path as Tag,
                // as a file chosen in the dialog would.
                Campo<Button>(frm, "btnRutaFirma").Tag = certificado;
                Campo<TextBox>(frm, "txtContraseñaFirma").Text = "clave123";
                Campo<PictureBox>(frm, "pbLogo").Tag = logo;
                Campo<PictureBox>(frm, "pbLogo").Image = Image.FromFile(logo);
                // With every required field filled, the save is expected to show exactly one
                // message.
                Assert.Equal(new[] { "Información grabada exitosamente" }, Responder(() => Campo<Button>(frm, "btnGrabarGeneral").PerformClick()));

                gen_empresa empresa = new EmpresaControlador().listarPorFiltro("0992339411001").Single();
                Assert.Equal(ciudad.id_division_geografica, empresa.id_ciudad);
                Assert.Equal("DISTRIBUIDORA COSTA VERDE CIA. LTDA.", empresa.razon_social);
                // The environment is checked by catalog mnemonic, since the company row only
                // stores the catalog id.
                Assert.Equal("PRO", new CatalogoControlador().obtenerPorId(empresa.id_ambiente_comprobante_electronico).nemonico);
                Assert.Equal("RÉGIMEN GENERAL", empresa.leyenda_regimen);
                // Logo and certificate are copied into the application's folders.
                Assert.Equal(Conexion.RUTA_APLICACION + @"resources\images\" + Path.GetFileName(logo), empresa.ruta_logotipo);
                Assert.True(File.Exists(empresa.ruta_logotipo));
                // The certificate is stored as a folder path and a separate file name; the two are
                // joined with a backslash to find the copy.
                Assert.Equal(Conexion.RUTA_APLICACION + @"resources\vouchers\certificate", empresa.ruta_certificado_electronico);
                Assert.Equal(Path.GetFileName(certificado), empresa.nombre_certificado_electronico);
                Assert.True(File.Exists(empresa.ruta_certificado_electronico + @"\" + empresa.nombre_certificado_electronico));
                // A new company gets its business catalogs; the globals and the header follow it.
                List<string> grupos = new List<string> { "MARCA", "UM", "TIPPRC" };
                // Sorted so that the comparison does not depend on the order the query returns the
                // business catalogs.
                Assert.Equal(new[] { "GNRC", "PVP", "UND" }, new CatalogoNegocioControlador().listarPorListaCodigosGrupoPorIdEmpresa(grupos, empresa.id_empresa).Select(a => a.nemonico).OrderBy(a => a));
                // The city's parent is the province, and the province's parent id is the country
                // that the save copies into ID_PAIS.
                Assert.Equal(ciudad.gen_division_geografica_padre.id_division_geografica_padre, ConstantesGlobales.ID_PAIS);
                Assert.Equal("COSTA VERDE", ConstantesGlobales.NOMBRE_COMERCIAL_EMPRESA);
                using (var formBase = new FormBase())
                {
                    // FormBase_Activated builds the window title from the globals the save set:
                    // the identification number, a dash, then the trade name.
                    Invocar(formBase, "FormBase_Activated");
                    Assert.Equal("0992339411001 - COSTA VERDE", formBase.Text);
                    Assert.False(FormBase.eventoActivatedInformacionEmpresa);
                }

                // Saving again edits the same company.
                Campo<TextBox>(frm, "txtNombreComercial").Text = "COSTA VERDE NORTE";
                // The retention-agent box is changed so that the second save is shown to write
                // flags as well as text.
                Campo<CheckBox>(frm, "chkbAgenteRetencion").Checked = true;
                Assert.Equal(new[] { "Información grabada exitosamente" }, Responder(() => Campo<Button>(frm, "btnGrabarGeneral").PerformClick()));
                gen_empresa editada = new EmpresaControlador().listarPorFiltro("0992339411001").Single();
                // The same id means the second save updated the row and did not insert another;
                // the Single above would also fail on a duplicate number.
                Assert.Equal(empresa.id_empresa, editada.id_empresa);
                Assert.Equal("COSTA VERDE NORTE", editada.nombre_comercial);
                // The logo file was replaced under the same name; the chosen image is still shown.
                Assert.Equal(16, Campo<PictureBox>(frm, "pbLogo").Image.Width);
                Assert.True(editada.es_agente_retencion);
                // Still three rows: saving an existing company does not seed its catalogs a second
                // time.
                Assert.Equal(3, new CatalogoNegocioControlador().listarPorListaCodigosGrupoPorIdEmpresa(grupos, empresa.id_empresa).Count);
                Assert.Equal("COSTA VERDE NORTE", ConstantesGlobales.NOMBRE_COMERCIAL_EMPRESA);
                // Opened again by its id, the company shows its logo and certificate.
                using (FrmEmpresa abierta = AbrirEmpresa(id: empresa.id_empresa))
                {
                    // Loaded by id, the logo is read back from the copied path, and the button
                    // shows the stored certificate name.
                    Assert.NotNull(Campo<PictureBox>(abierta, "pbLogo").Image);
                    Assert.Equal(empresa.nombre_certificado_electronico, Campo<Button>(abierta, "btnRutaFirma").Text);
                }
                // The copies live in the application folders, outside the temporary folder, so the
                // test deletes them itself.
                File.Delete(empresa.ruta_logotipo);
                File.Delete(empresa.ruta_certificado_electronico + @"\" + empresa.nombre_certificado_electronico);
            }
        }

        [Fact]
        public void campos_obligatorios_en_orden()
        {
            using (FrmEmpresa frm = AbrirEmpresa())
            {
                Campo<Button>(frm, "btnNuevo").PerformClick();
                TabControl pestañas = Campo<TabControl>(frm, "tcEdicion");
                // Each required field, in the order btnGrabar_Click checks them, with its tab.
                string[] generales = { "btnTipoIdentificacion", "txtNumeroIdentificacion", "txtNombreComercial", "txtRazonSocial", "btnCiudad" };
                string[] sri = { "btnTipoPersoneria", "btnTipoContribuyente", "btnRegimenEmpresarial", "btnMoneda", "btnAmbiente", "btnTipoEmision", "btnVersionComprobante", "btnTipoFirma", "btnRutaFirma", "txtContraseñaFirma" };
                // All are emptied; Nuevo's defaults are kept to put back one at a time.
                var valores = new Dictionary<string, object>();
                // Each field's restore value is kept before the field is cleared. Text-driven
                // controls (text boxes and the certificate button, which is read by its Text) get
                // "1", and picker buttons keep the Tag that Nuevo gave them.
                foreach (Control campo in generales.Concat(sri).Select(a => Campo<Control>(frm, a)))
                {
                    bool porTexto = campo is TextBox || campo.Name == "btnRutaFirma";
                    valores[campo.Name] = porTexto ? (object)"1" : campo.Tag;
                    if (porTexto) campo.Text = string.Empty; else campo.Tag = null;
                }
                // Nuevo leaves the city's Tag null (the picker test checks this), so a real city
                // record is used as its restore value.
                valores["btnCiudad"] = guayaquil();
                // Counted so that the end can show no click in the loop saved a company.
                int empresas = new EmpresaControlador().listarTodo().Count;

                // Fields are walked in the order the save checks them. While all later fields are
                // still empty, each click must stop at the current one. Restoring that field moves
                // the next click on to the following field.
                foreach (string nombre in generales.Concat(sri))
                {
                    bool general = generales.Contains(nombre);
                    // Index 1 is selected for general fields and 0 for SRI ones, so the tab
                    // assertion below checks that the save brings the field's own tab forward.
                    pestañas.SelectedIndex = general ? 1 : 0;
                    Control campo = Campo<Control>(frm, nombre);
                    // The label name is the field name with its three-letter prefix replaced by
                    // lbl, e.g. btnCiudad becomes lblCiudad; that label's text is the one expected
                    // message.
                    Label etiqueta = Campo<Label>(frm, "lbl" + nombre.Substring(3));
                    Assert.Equal(new[] { etiqueta.Text }, Responder(() => Invocar(frm, "btnGrabar_Click")));
                    Assert.Equal(general ? "tpGeneral" : "tpInformacionSri", pestañas.SelectedTab.Name);
                    // ActiveControl being the field shows that the save focused it before
                    // returning.
                    Assert.Same(campo, frm.ActiveControl);
                    // Strings go back into Text; anything else (a catalog row, null or the city)
                    // goes back into Tag.
                    if (valores[nombre] is string texto) campo.Text = texto; else campo.Tag = valores[nombre];
                }
                // The counts are equal because the loop ends after the last restore without
                // another click, so nothing is saved.
                Assert.Equal(empresas, new EmpresaControlador().listarTodo().Count);
            }
        }

        [Fact]
        public void selector_de_catalogo()
        {
            using (FrmEmpresa frm = AbrirEmpresa())
            {
                Campo<Button>(frm, "btnNuevo").PerformClick();
                Campo<TabControl>(frm, "tcEdicion").SelectedIndex = 1;
                Button ambiente = Campo<Button>(frm, "btnAmbiente"), moneda = Campo<Button>(frm, "btnMoneda");
                List<string> todos = null, filtrados = null;
                // The handler works on the open dialog: it reads the full list, types a filter,
                // reads the list again, then chooses.
                Responder(() => Invocar(frm, "btnCatalogo_Click", ambiente, EventArgs.Empty), picker =>
                {
                    todos = Nombres(picker);
                    // The lower-case "prue" still leaves PRUEBAS, so the filter ignores case.
                    Campo<TextBox>(picker, "txtFiltro").Text = "prue";
                    filtrados = Nombres(picker);
                    return Elegir(picker, null, "PRUEBAS");
                });
                Assert.Equal(new[] { "PRODUCCIÓN", "PRUEBAS" }, todos.OrderBy(a => a));
                Assert.Equal(new[] { "PRUEBAS" }, filtrados);
                Assert.Equal("PRUEBAS", ambiente.Text);
                // The Tag holds the catalog row itself, and its mnemonic is PRU.
                Assert.Equal("PRU", ((gen_catalogo_general)ambiente.Tag).nemonico);
                // Black text marks a chosen value; Silver, checked below, marks the prompt that
                // repeats the label.
                Assert.Equal(Color.Black, ambiente.ForeColor);
                // Closing the picker without choosing shows the prompt again.
                Responder(() => Invocar(frm, "btnCatalogo_Click", moneda, EventArgs.Empty));
                Assert.Equal(Campo<Label>(frm, "lblMoneda").Text, moneda.Text);
                Assert.Equal(Color.Silver, moneda.ForeColor);
            }
        }

        [Fact]
        public void selector_de_pais_provincia_y_ciudad()
        {
            using (FrmEmpresa frm = AbrirEmpresa())
            {
                Campo<Button>(frm, "btnNuevo").PerformClick();
                Button pais = Campo<Button>(frm, "btnPais"), provincia = Campo<Button>(frm, "btnProvincia"), ciudad = Campo<Button>(frm, "btnCiudad");
                // A province before a country, a city before a province: a message, no picker.
                Assert.Equal(new[] { "Seleccion un país" }, Responder(() => Invocar(frm, "btnDivisionGeografica_Click", provincia, EventArgs.Empty)));
                Assert.Equal(new[] { "Seleccion una provincia" }, Responder(() => Invocar(frm, "btnDivisionGeografica_Click", ciudad, EventArgs.Empty)));
                Assert.Equal(Campo<Label>(frm, "lblCiudad").Text, ciudad.Text);
                // The refused attempts leave the city without a Tag.
                Assert.Null(ciudad.Tag);

                List<string> provincias = null;
                Responder(() => Invocar(frm, "btnDivisionGeografica_Click", pais, EventArgs.Empty), picker => Elegir(picker, null, "ECUADOR"));
                Responder(() => Invocar(frm, "btnDivisionGeografica_Click", provincia, EventArgs.Empty), picker =>
                {
                    provincias = Nombres(picker);
                    return Elegir(picker, "guay", "GUAYAS");
                });
                Responder(() => Invocar(frm, "btnDivisionGeografica_Click", ciudad, EventArgs.Empty), picker => Elegir(picker, "guayaq", "GUAYAQUIL"));
                // The seeded province list under this country is expected to hold 24 rows, all
                // read before the filter is typed.
                Assert.Equal(24, provincias.Count);
                Assert.Equal(new[] { "ECUADOR", "GUAYAS", "GUAYAQUIL" }, new[] { pais.Text, provincia.Text, ciudad.Text });
                // Compared by id with the row found through the controllers.
                Assert.Equal(guayaquil().id_division_geografica, ((gen_division_geografica)ciudad.Tag).id_division_geografica);
            }
        }

        [Fact]
        public void cuentas_de_correo()
        {
            // CrearEmpresa stores a company directly, so the second form can load it by id for the
            // account steps.
            gen_empresa empresa = CrearEmpresa("CORREO");
            using (FrmEmpresa frm = AbrirEmpresa())
            {
                // A new company must be saved before its accounts.
                Campo<Button>(frm, "btnNuevo").PerformClick();
                // Without a saved company id, adding an account is refused and nothing is stored.
                Assert.Equal(new[] { "Grabe primero la empresa" }, Responder(() => Invocar(frm, "btnAgregarClienteCorreo_Click")));
            }
            using (FrmEmpresa frm = AbrirEmpresa(id: empresa.id_empresa))
            {
                Campo<TabControl>(frm, "tcEdicion").SelectedIndex = 2;
                TextBox remitente = Campo<TextBox>(frm, "txtRemitente"), contraseña = Campo<TextBox>(frm, "txtContraseñaCorreo");
                TextBox servidor = Campo<TextBox>(frm, "txtServidorCorreo"), puerto = Campo<TextBox>(frm, "txtPuerto");
                Button agregar = Campo<Button>(frm, "btnAgregarClienteCorreo");
                DataGridView lista = Campo<DataGridView>(frm, "dgvListaClientesCorreo");
                // A freshly created company has no mail accounts.
                Assert.Equal(0, lista.Rows.Count);

                // Server and port come from SRVEMAIL when the sender's domain is known.
                remitente.Text = "ventas@empresa.ec";
                Invocar(frm, "txt_Leave", remitente, EventArgs.Empty);
                // A sender whose domain has no SRVEMAIL entry leaves the server box in its Silver
                // prompt state.
                Assert.Equal(Color.Silver, servidor.ForeColor);
                remitente.Text = "ventas@gmail.com";
                Invocar(frm, "txt_Leave", remitente, EventArgs.Empty);
                // A known domain fills both server and port.
                Assert.Equal(new[] { "smtp.gmail.com", "587" }, new[] { servidor.Text, puerto.Text });
                // With server and port filled, the missing password is the first field refused,
                // named by its label.
                Assert.Equal(new[] { "Contraseña del correo" }, Responder(() => agregar.PerformClick()));

                // The eye button shows and hides the password.
                contraseña.Text = "secreta";
                // The password is masked by default; the eye button toggles between '*' and no
                // mask ('\0').
                Assert.Equal('*', contraseña.PasswordChar);
                Campo<Button>(frm, "btnContraseñaCorreo").PerformClick();
                Assert.Equal('\0', contraseña.PasswordChar);
                Campo<Button>(frm, "btnContraseñaCorreo").PerformClick();
                Assert.Equal('*', contraseña.PasswordChar);

                // An empty list of messages means the add succeeded without a prompt.
                Assert.Empty(Responder(() => agregar.PerformClick()));
                gen_cliente_email cuenta = new ClienteCorreoControlador().listarPorIdEmpresa(empresa.id_empresa).Single();
                Assert.Equal(new[] { "ventas@gmail.com", "secreta", "smtp.gmail.com", "587" }, new[] { cuenta.email, cuenta.contrasenia, cuenta.servidor_email, cuenta.puerto });
                Assert.Equal("ventas@gmail.com", lista.Rows[0].Cells["CORREO"].Value);
                // After adding, the sender box goes back to its prompt, which is the label text.
                Assert.Equal(Campo<Label>(frm, "lblRemitente").Text, remitente.Text);

                // Double-clicking the account opens it for editing; adding then saves that account.
                lista.CurrentCell = lista.Rows[0].Cells["CORREO"];
                // The double-click handler reads the current cell's row, so CurrentCell is set
                // first.
                Invocar(frm, "dgvListaClientesCorreo_DoubleClick");
                Assert.Equal(new[] { "ventas@gmail.com", "secreta", "587" }, new[] { remitente.Text, contraseña.Text, puerto.Text });
                puerto.Text = "465";
                // With a row loaded for editing, adding updates it: there is still a single row,
                // with the same id.
                Assert.Empty(Responder(() => agregar.PerformClick()));
                gen_cliente_email editada = new ClienteCorreoControlador().listarPorIdEmpresa(empresa.id_empresa).Single();
                Assert.Equal(cuenta.id_cliente_email, editada.id_cliente_email);
                Assert.Equal("465", editada.puerto);
            }
        }

        [Fact]
        public void lista_busqueda_y_modo_selector()
        {
            gen_empresa empresa = CrearEmpresa("LISTA");
            // With editable false, the form opens as a picker, and the edit button reads
            // Seleccionar.
            using (FrmEmpresa frm = AbrirEmpresa(editable: false))
            {
                DataGridView lista = Campo<DataGridView>(frm, "dgvListaEmpresas");
                Assert.Equal("Seleccionar", Campo<Button>(frm, "btnEditar").Text);
                // With no filter, every stored company is listed.
                Assert.Equal(new EmpresaControlador().listarTodo().Count, lista.Rows.Count);
                // A lower-cased name still finds its row, so search ignores case; Single fails if
                // another company shares the name.
                Campo<TextBox>(frm, "txtBuscar").Text = empresa.nombre_comercial.ToLower();
                Assert.Equal(empresa.id_empresa, lista.Rows.Cast<DataGridViewRow>().Single().Cells["ID"].Value);
                // In picker mode the button returns the chosen id as text and closes with OK.
                Campo<Button>(frm, "btnEditar").PerformClick();
                Assert.Equal(empresa.id_empresa.ToString(), frm.ID_SELECCIONADO);
                Assert.Equal(DialogResult.OK, frm.DialogResult);
            }
            // Opened by its id, the company shows in the tabs.
            using (FrmEmpresa frm = AbrirEmpresa(id: empresa.id_empresa))
            {
                // Opening by id shows the edit tabs directly, without pressing Nuevo or Editar.
                Assert.True(Campo<TabControl>(frm, "tcEdicion").Visible);
                Assert.Equal(empresa.nombre_comercial, Campo<TextBox>(frm, "txtNombreComercial").Text);
                // The city button shows the name looked up from the stored city id.
                Assert.Equal(new DivisionGeograficaControlador().obtenerPorId(empresa.id_ciudad).nombre, Campo<Button>(frm, "btnCiudad").Text);
            }
        }
    }
}
