/*
 * Starts FormBase on the UI thread through Formularios.enUi, with Formularios.atender answering
 * each window it opens and recording it in vistos. Before each start, empresa() puts the seeded
 * company in the state that picks a load path: no RUC completes it, a second company shows a
 * picker, and otherwise the company is used directly. cerrar cancels the promotion loop and closes
 * all windows between starts. Background work such as company setup, birthday mail and licence
 * sync is checked by polling with Formularios.esperar. Global values in ConstantesGlobales are
 * read as results, and any that a test changes are restored in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Controlador.General;
using Dto.General;
using Modelo;
using Tests.Negocio;
using Vista;
using Vista.General;
using Xunit;

namespace Tests.Vista
{
    /// <summary>
    /// The main window as the start command opens it, on a database of its own restored from INIT.bak (one
    /// company, without RUC): company choice, ribbon from gen_menu, support screen, background setup,
    /// birthday mail, licence sync and promotion, header refresh.
    /// </summary>
    [Collection("BaseDatos")]
    public class FormBaseTests : IClassFixture<BaseNueva>
    {
        /// <summary>
        /// Windows handled by atender are appended in opening order; tests compare their types and
        /// count.
        /// </summary>
        readonly List<Form> vistos = new List<Form>();

        public FormBaseTests(BaseNueva baseNueva)
        {
            Assert.True(baseNueva.creada);
            // Points the global company id at the seeded company before any controller runs.
            ConstantesGlobales.ID_EMPRESA = Datos.ID_EMPRESA;
        }

        /// <summary>Opens FormBase (its Load runs) while the handler answers the dialogs it opens.</summary>
        FormBase iniciar(Action<Form> manejador = null)
        {
            // The handler is registered before the form is built, so dialogs opened during Load
            // are caught.
            Formularios.atender(f => manejador?.Invoke(f), vistos);
            var formBase = new FormBase();
            formBase.Show();
            return formBase;
        }

        /// <summary>Ends the promotion loop and closes every window (the 5 s licence timer is local to Load and keeps running).</summary>
        static void cerrar(FormBase formBase)
        {
            ((CancellationTokenSource)Formularios.campo(formBase, "tokenSource")).Cancel();
            // The list is copied first, because closing forms changes Application.OpenForms.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
            formBase.Dispose();
        }

        /// <summary>The seeded company with the RUC given ("" leaves it to be completed).</summary>
        static gen_empresa empresa(string ruc)
        {
            var controlador = new EmpresaControlador();
            var empresa = controlador.obtenerPorId(Datos.ID_EMPRESA);
            // null leaves the RUC unchanged, and an equal RUC is not saved again.
            if (ruc != null && empresa.numero_identificacion != ruc)
            {
                empresa.numero_identificacion = ruc;
                Assert.True(controlador.persistir(), controlador.mensaje);
            }
            return empresa;
        }

        /// <summary>
        /// "17" + 8 unique digits + "001" gives a 13-character RUC.
        /// </summary>
        static string rucNuevo() => "17" + Datos.unico(8) + "001";

        /// <summary>
        /// Counts, for the company: type links, system sequences and SRI sequences.
        /// </summary>
        static int[] filasPreparadas()
        {
            using (var db = new INIT())
                return new[] {
                    db.gen_tipo_transaccion_empresa.Count(a => a.id_empresa == Datos.ID_EMPRESA),
                    db.gen_secuencia_sistema.Count(a => a.gen_tipo_transaccion_empresa.id_empresa == Datos.ID_EMPRESA),
                    db.gen_secuencia_sri.Count(a => a.gen_tipo_transaccion_empresa.id_empresa == Datos.ID_EMPRESA) };
        }

        [Fact]
        public void empresa_sin_ruc_se_completa_y_la_empresa_se_prepara_en_segundo_plano()
        {
            // An empty RUC makes the start open FrmEmpresa so the company can be completed.
            empresa(string.Empty);
            string ruc = rucNuevo();
            int[] esperadas;
            using (var db = new INIT())
            {
                int tipos = db.gen_tipo_transaccion.Count(a => !a.borrado);
                int tiposSri = db.gen_tipo_transaccion.Count(a => !a.borrado && a.gen_catalogo_general_modulo.nemonico == "INV" && a.codigo_comprobante_electronico_sri != null && a.codigo_comprobante_electronico_sri != "");
                int puntos = db.gen_punto_emision.Count(a => !a.borrado && !a.gen_establecimiento.borrado && a.gen_establecimiento.id_empresa == Datos.ID_EMPRESA);
                // One link and one system sequence per non-deleted type. One SRI sequence per
                // electronic INV type per emission point: 10 types, 4 electronic and 2 points give
                // {10, 10, 8}.
                esperadas = new[] { tipos, tipos, tiposSri * puntos };
            }
            // A zero SRI count would let the checks pass without any setup having run.
            Assert.True(esperadas[2] > 0);
            Formularios.enUi(() =>
            {
                // The one company has no RUC: FrmEmpresa opens on it to be completed (done here through the controller), then it is reloaded.
                FrmEmpresa dialogo = null;
                var formBase = iniciar(f =>
                {
                    if (!(f is FrmEmpresa e)) return;
                    dialogo = e;
                    // Saving the RUC through the controller while the dialog is open stands in for
                    // the user completing it. FormBase then reloads the company and reads the new
                    // RUC.
                    empresa(ruc);
                    e.Close();
                });
                Assert.Equal(Datos.ID_EMPRESA, dialogo.ID);
                Assert.Equal(ruc, ConstantesGlobales.RUC_EMPRESA);
                // The title is the RUC, " - " and the trade name.
                Assert.Equal(ruc + " - MI EMPRESA", formBase.Text);
                // Only the type links are awaited here; the sequences are checked on the next
                // start.
                Assert.True(Formularios.esperar(() => filasPreparadas()[0] == esperadas[0]));
                cerrar(formBase);

                // Later starts: the company is used as is; the sequences are there, and nothing is added twice.
                formBase = iniciar();
                // On failure the message shows the counts actually found.
                Assert.True(Formularios.esperar(() => filasPreparadas().SequenceEqual(esperadas)), string.Join(",", filasPreparadas()));
                cerrar(formBase);
                formBase = iniciar();
                // The condition is never true, so this simply waits 3 s for any duplicate setup to
                // run before the counts are compared.
                Formularios.esperar(() => false, 3000);
                Assert.Equal(esperadas, filasPreparadas());
                cerrar(formBase);
                // Only the first start, with the RUC missing, opened a dialog.
                Assert.Equal(new[] { typeof(FrmEmpresa) }, vistos.Select(a => a.GetType()));
            });
        }

        [Fact]
        public void con_varias_empresas_se_usa_la_elegida()
        {
            // A fresh RUC stops the one-company completion path from taking over.
            var primera = empresa(rucNuevo());
            // The second company copies every foreign key of the first, so it saves as valid.
            var otra = new EmpresaControlador
            {
                genEmpresa = new gen_empresa
                {
                    fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_tipo_personeria = primera.id_tipo_personeria, id_tipo_contribuyente = primera.id_tipo_contribuyente,
                    id_tipo_identificacion = primera.id_tipo_identificacion, id_ciudad = primera.id_ciudad, id_moneda = primera.id_moneda,
                    id_ambiente_comprobante_electronico = primera.id_ambiente_comprobante_electronico, id_tipo_emision_comprobante_electronico = primera.id_tipo_emision_comprobante_electronico,
                    id_version_comprobante_electronico = primera.id_version_comprobante_electronico, id_tipo_firma = primera.id_tipo_firma,
                    numero_identificacion = rucNuevo(), nombre_comercial = "SEGUNDA", razon_social = "SEGUNDA S.A.", leyenda_regimen = primera.leyenda_regimen,
                }
            };
            Assert.True(otra.persistir(), otra.mensaje);
            gen_empresa nueva = null;
            try
            {
                Formularios.enUi(() =>
                {
                    // FrmEmpresa opens as a picker; the user selects the second company. On the second
                    // start, a company is saved while the picker is open and chosen after Volver lists it.
                    FrmEmpresa selector = null;
                    bool grabarNueva = false;
                    var formBase = iniciar(f =>
                    {
                        if (!(f is FrmEmpresa e)) return;
                        selector = e;
                        // The first start picks the second company; grabarNueva switches the
                        // choice to the one saved on the spot.
                        int elegida = otra.genEmpresa.id_empresa;
                        if (grabarNueva)
                        {
                            nueva = EmpresaApoyo.CrearEmpresa("TERCERA");
                            // btnVolver reloads the grid, so the company just saved becomes
                            // selectable.
                            EmpresaApoyo.Invocar(e, "btnVolver_Click");
                            elegida = nueva.id_empresa;
                        }
                        var lista = (DataGridView)Formularios.campo(e, "dgvListaEmpresas");
                        // Selects the row whose ID cell matches, then btnEditar confirms it as the
                        // chosen company.
                        lista.CurrentCell = lista.Rows.Cast<DataGridViewRow>().Single(a => a.Cells["ID"].Value.Equals(elegida)).Cells[0];
                        ((Button)Formularios.campo(e, "btnEditar")).PerformClick();
                    });
                    // In picker mode the form is not editable and holds no company id.
                    Assert.False(selector.editable);
                    Assert.Equal(0, selector.ID);
                    Assert.Equal(otra.genEmpresa.id_empresa, ConstantesGlobales.ID_EMPRESA);
                    Assert.Equal(otra.genEmpresa.numero_identificacion + " - SEGUNDA", formBase.Text);
                    cerrar(formBase);

                    // The handler above keeps answering the windows of the next start.
                    grabarNueva = true;
                    // FormBase is built directly instead of through iniciar, so atender is not
                    // called again and the handler set above stays.
                    formBase = new FormBase();
                    formBase.Show();
                    Assert.Equal(nueva.id_empresa, ConstantesGlobales.ID_EMPRESA);
                    Assert.Equal(nueva.numero_identificacion + " - " + nueva.nombre_comercial, formBase.Text);
                    cerrar(formBase);
                });
            }
            finally
            {
                // Both added companies are marked borrado even if the test fails; a null nueva is
                // skipped.
                foreach (var creada in new[] { otra.genEmpresa, nueva }.Where(a => a != null))
                {
                    var ec = new EmpresaControlador();
                    ec.obtenerPorId(creada.id_empresa).borrado = true;
                    ec.persistir();
                }
            }
        }

        [Fact]
        public void el_menu_abre_pantallas_y_el_soporte()
        {
            var datos = empresa(rucNuevo());
            Formularios.enUi(() =>
            {
                var mensajes = new List<string>();
                var formBase = iniciar(f =>
                {
                    // Message boxes are recorded by text and closed with OK; other windows are
                    // left as they are.
                    if (Formularios.textoMensaje(f) != null) { mensajes.Add(Formularios.textoMensaje(f)); f.DialogResult = DialogResult.OK; }
                });
                Assert.Equal(datos.numero_identificacion + " - " + datos.nombre_comercial, formBase.Text);
                var cabecera = (Control)Formularios.campo(formBase, "glblEmpresa");
                Assert.True(cabecera.Visible);
                Assert.Equal(datos.nombre_comercial, cabecera.Text);
                // gen_menu: ADMINISTRACIÓN in the orb menu, the other level-1 entries as tabs with their panels and buttons.
                Ribbon ribbon = FormBase.ribbon;
                Assert.True(ribbon.Visible);
                // Single requires exactly one orb entry, the one for ADMINISTRACIÓN.
                var empresaMenu = (RibbonOrbMenuItem)ribbon.OrbDropDown.MenuItems.Single();
                Assert.Equal("Empresa", empresaMenu.Text);
                // Entries are given as tab/panel/item in ribbon order.
                Assert.Equal(new[] { "REPORTES/Ventas/Resumen de ventas", "FACTURACIÓN/Documentos/Factura", "FACTURACIÓN/Documentos/Nota de crédito" },
                    ribbon.Tabs.SelectMany(t => t.Panels.SelectMany(p => p.Items.Select(i => t.Text + "/" + p.Text + "/" + i.Text))));
                var botones = ribbon.Tabs.SelectMany(t => t.Panels).SelectMany(p => p.Items).ToDictionary(a => a.Text);

                Formularios.clic(botones["Resumen de ventas"]);
                Formularios.clic(empresaMenu);
                Formularios.clic(ribbon.QuickAccessToolbar.Items.Single());
                // The result of this wait is not asserted; the next line checks only the first
                // three windows.
                Formularios.esperar(() => vistos.Count >= 4, 5000);
                Assert.Equal(new[] { typeof(FrmVisorReporte), typeof(FrmEmpresa), typeof(FrmInformacionSoporteTecnico) }, vistos.Select(a => a.GetType()).Take(3));
                // Opened from the menu, FrmEmpresa is editable, unlike the picker.
                Assert.True(((FrmEmpresa)vistos[1]).editable);
                // The support screen's text is joined from all its controls before the contact
                // lines are searched.
                Assert.Contains("Teléfono: 0990000000\r\nCorreo electrónico: info@vendor.example", string.Concat(vistos[2].Controls.Cast<Control>().Select(a => a.Text)));
                // An empty action: the Express message, nothing opens.
                Formularios.clic(botones["Factura"]);
                Assert.Equal(new[] { "Esta funcionalidad no está disponible en la versión Express" }, mensajes);
                // The message box is the fourth recorded window; nothing opened for Factura.
                Assert.Equal(4, vistos.Count);
                cerrar(formBase);
            });
        }

        [Fact]
        public void ribbon_con_agrupadores_desplegables_iconos_y_acciones()
        {
            // A menu richer than the seed's: a grouping orb entry, a drop-down with a nested group, icons, and actions
            // with a Tag part, of an unknown type and of an "Activador"; its level-1 entries have no parent id.
            string ruta = Conexion.RUTA_APLICACION, carpeta = Apoyo.carpetaTemporal();
            // Icon i is painted in colores[i], so the colour of its centre pixel shows which file
            // was loaded.
            Color[] colores = { Color.Red, Color.Green, Color.Blue, Color.Yellow, Color.Black };
            for (int i = 0; i < colores.Length; i++)
                using (var imagen = new Bitmap(8, 8))
                {
                    using (var g = Graphics.FromImage(imagen)) g.Clear(colores[i]);
                    // Image.FromFile checks the code's backslash path with MONO_IOMAP and then hands it as is to libgdiplus:
                    // the icon under resources/images/iconosMenu and in a file of that very name.
                    Directory.CreateDirectory(carpeta + "resources/images/iconosMenu");
                    // Each icon is written under both separators, so whichever path form
                    // libgdiplus uses, a file is found.
                    imagen.Save(carpeta + "resources/images/iconosMenu/" + i + ".png");
                    imagen.Save(carpeta + "resources\\images\\iconosMenu\\" + i + ".png");
                }
            short n = 0;
            // MENUID counts up from 1 in list order, so PADREID refers to row positions:
            // "Catálogos" is 4, the parent of "Catálogo A" and "Catálogo B". IZQUIERDA and DERECHA
            // nest each child inside its parent's bounds.
            Dto.General.MenuDto fila(short nivel, short? padre, string nombre, bool grupo, short izquierda, short derecha, string accion = "", string icono = null) =>
                new Dto.General.MenuDto { MENUID = ++n, PADREID = padre, NIVEL = nivel, NOMBRE = nombre, INDAGRUPAMIENTO = grupo, IZQUIERDA = izquierda, DERECHA = derecha, ACCIONCODIGO = accion, RUTA = icono };
            var menu = new List<Dto.General.MenuDto>
            {
                fila(0, null, "MENÚ", true, 1, 30),
                fila(1, null, "ADMINISTRACIÓN", true, 2, 11),
                fila(2, 2, "Empresa", false, 3, 4, "General.FrmEmpresa"),
                fila(2, 2, "Catálogos", true, 5, 10, "", "0.png"),
                fila(3, 4, "Catálogo A", false, 6, 7, "Activador.A", "1.png"),
                fila(3, 4, "Catálogo B", false, 8, 9, "General.FrmNoExiste", "2.png"),
                fila(1, null, "REPORTES", true, 12, 29),
                fila(2, 7, "Ventas", true, 13, 28),
                fila(3, 8, "Informes", true, 14, 27, "", "3.png"),
                fila(4, 9, "Mensual", false, 15, 16, "General.FrmVisorReporte,mensual", "4.png"),
                fila(4, 9, "Otros", true, 17, 26),
                fila(5, 11, "Anual", false, 18, 19, "General.FrmVisorReporte"),
            };
            menu.RemoveAt(0); // as MenuControlador.listarTodo: no level-0 row
            Formularios.enUi(() =>
            {
                var formBase = new FormBase();
                try
                {
                    // The application path points to the icon folder only while the ribbon loads,
                    // and is restored even on failure.
                    Conexion.RUTA_APLICACION = carpeta;
                    // Fills the private menu list and calls the private loader directly, without
                    // running Load.
                    Formularios.asignar(formBase, "listaMenu", menu);
                    Formularios.invocar(formBase, "cargarRibbon");
                }
                finally { Conexion.RUTA_APLICACION = ruta; }
                // Reads the centre pixel; a missing image gives Color.Empty.
                Func<Image, Color> color = a => a == null ? Color.Empty : Color.FromArgb(((Bitmap)a).GetPixel(a.Width / 2, a.Height / 2).ToArgb());

                var orb = FormBase.ribbon.OrbDropDown.MenuItems.Cast<RibbonButton>().ToList();
                Assert.Equal(new[] { "Empresa", "Catálogos" }, orb.Select(a => a.Text));
                Assert.Equal(RibbonButtonStyle.DropDown, orb[1].Style);
                // "Catálogos" uses 0.png, which is red.
                Assert.Equal(Color.Red.ToArgb(), color(orb[1].SmallImage).ToArgb());
                var hijos = orb[1].DropDownItems;
                // The group's drop-down starts with a separator labelled "Acciones", followed by
                // its entries.
                Assert.Equal(new[] { "Acciones", "Catálogo A", "Catálogo B" }, hijos.Select(a => a.Text));
                Assert.IsType<RibbonSeparator>(hijos[0]);
                // Each entry of the group carries its own icon.
                Assert.Equal(new[] { Color.Green.ToArgb(), Color.Blue.ToArgb() }, hijos.Skip(1).Select(a => color(((RibbonButton)a).SmallImage).ToArgb()));

                var tab = FormBase.ribbon.Tabs.Single();
                var desplegable = (RibbonButton)tab.Panels.Single().Items.Single();
                Assert.Equal(RibbonButtonStyle.DropDown, desplegable.Style);
                // "Informes" uses 3.png, which is yellow, as the drop-down's large image.
                Assert.Equal(Color.Yellow.ToArgb(), color(desplegable.LargeImage).ToArgb());
                Assert.Equal(new[] { "Mensual", "Otros" }, desplegable.DropDownItems.Select(a => a.Text));
                var otros = (RibbonButton)desplegable.DropDownItems[1];
                // The nested group "Otros" becomes a split drop-down that holds "Anual".
                Assert.Equal(RibbonButtonStyle.SplitDropDown, otros.Style);
                Assert.Equal("Anual", otros.DropDownItems.Single().Text);

                // Actions: "Activador…" and an unknown type open nothing; the part after the comma goes into the form's Tag.
                Formularios.atender(f => { }, vistos);
                foreach (var item in hijos.Skip(1).Concat(new[] { desplegable.DropDownItems[0], otros.DropDownItems[0] })) Formularios.clic(item);
                Formularios.esperar(() => vistos.Count >= 2, 5000);
                Assert.Equal(new object[] { "mensual", null }, vistos.Select(a => a.Tag));
                Assert.All(vistos, a => Assert.IsType<FrmVisorReporte>(a));
                foreach (Form f in vistos) f.Close();
                formBase.Dispose();
            });
        }

        [Fact]
        public void cumpleanieros_de_la_empresa_reciben_el_correo()
        {
            empresa(rucNuevo());
            var cliente = Datos.crearCliente("CUMPLEAÑERO " + Datos.unico(6)).gen_empresa_tercero.gen_tercero;
            var tercero = new TerceroControlador();
            tercero.obtenerPorId((int)cliente.id_tercero);
            // Born today 30 years ago, so today is the birthday.
            tercero.genTercero.fecha_nacimiento = DateTime.Today.AddYears(-30);
            tercero.genTercero.email = "cumple" + Datos.unico(6) + "@correo.ec";
            Assert.True(tercero.persistir(), tercero.mensaje);
            using (var smtp = new SumideroSmtp())
            {
                var cuenta = new ClienteCorreoControlador
                {
                    genClienteEmail = new gen_cliente_email
                    {
                        fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_empresa = Datos.ID_EMPRESA, servidor_email = "127.0.0.1", puerto = smtp.puerto.ToString(),
                        usuario = "avisos", contrasenia = "clave", email = "avisos@selbeza.example", nombre_mostrar = string.Empty,
                    }
                };
                Assert.True(cuenta.persistir(), cuenta.mensaje);
                try
                {
                    Formularios.enUi(() =>
                    {
                        var formBase = iniciar();
                        // Locks the same list the sink's thread appends to.
                        Assert.True(Formularios.esperar(() => { lock (smtp.mensajes) return smtp.mensajes.Any(a => a.Contains(tercero.genTercero.email)); }));
                        cerrar(formBase);
                    });
                    string correo = smtp.mensajes.Single(a => a.Contains(tercero.genTercero.email));
                    Assert.Contains("MAIL FROM:<avisos@selbeza.example>", correo);
                    Assert.Contains("RCPT TO:<" + tercero.genTercero.email + ">", correo);
                    // The subject is Q-encoded UTF-8.
                    Assert.Contains("Subject: =?utf-8?Q?Feliz=20Cumplea=C3=B1os?=", correo);
                    // The body starts after the first blank line; its base64 lines are joined and
                    // decoded as UTF-8.
                    string cuerpo = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(correo.Substring(correo.IndexOf("\n\n") + 2).Replace("\n", "")));
                    Assert.StartsWith("Estimad@ " + tercero.genTercero.razon_social + "<br/><br/>Felicidades por tu cumpleaños", cuerpo);
                }
                finally
                {
                    // The account is marked borrado even if the test fails.
                    cuenta.genClienteEmail.borrado = true;
                    cuenta.persistir();
                }
            }
        }

        [Fact]
        public void licencia_rechazada_queda_en_demo_y_muestra_la_publicidad()
        {
            empresa(rucNuevo());
            double intervalo = ConstantesGlobales.MINUTOS_INTERVALO_EJECUCION_PUBLICIDAD;
            // 0.02 minutes is 1.2 s, so promotion windows open within the wait.
            ConstantesGlobales.MINUTOS_INTERVALO_EJECUCION_PUBLICIDAD = 0.02;
            // "-" marks the message as unset, so the wait can tell when the licence sync has
            // written it.
            ConstantesGlobales.MENSAJE_OBLIGACION = "-";
            try
            {
                Formularios.enUi(() =>
                {
                    // The promotion window opens after one demo interval (shortened here); the licence sync runs every 5 s.
                    var formBase = iniciar(f => { if (f is FrmPublicidad) f.Close(); });
                    // Waits up to 40 s for two promotion windows and a changed message; the form
                    // is closed even on failure.
                    try { Assert.True(Formularios.esperar(() => vistos.Count >= 2 && ConstantesGlobales.MENSAJE_OBLIGACION != "-", 40000)); }
                    finally { cerrar(formBase); }
                });
                Assert.All(vistos, a => Assert.IsType<FrmPublicidad>(a));
                // The last entry of the promotion list must contain the expected text.
                Assert.Contains("Selbeza Express", ConstantesGlobales.LISTA_PUBLICIDAD.Last().Valor);
                Assert.Contains("RECHAZADO", ConstantesGlobales.MENSAJE_OBLIGACION);
                Assert.False(ConstantesGlobales.SINCRONIZADO_CON_SW_SELBEZA);
                Assert.True(ConstantesGlobales.ES_DEMO);
                // The rejected licence leaves the shortened interval as set here.
                Assert.Equal(0.02, ConstantesGlobales.MINUTOS_INTERVALO_EJECUCION_PUBLICIDAD);
            }
            finally { ConstantesGlobales.MINUTOS_INTERVALO_EJECUCION_PUBLICIDAD = intervalo; }
        }

        [Fact]
        public void titulo_y_cabecera_se_renuevan_al_grabar_la_empresa()
        {
            string ruc = rucNuevo();
            var controlador = new EmpresaControlador();
            var datos = controlador.obtenerPorId(Datos.ID_EMPRESA);
            datos.numero_identificacion = ruc;
            datos.nombre_comercial = "MI EMPRESA";
            datos.nombre_certificado_electronico = "firma.p12";
            datos.contrasenia_certificado_electronico = "clave";
            datos.ruta_certificado_electronico = Apoyo.carpetaTemporal();
            Assert.True(controlador.persistir(), controlador.mensaje);
            try
            {
                Formularios.enUi(() =>
                {
                    var mensajes = new List<string>();
                    var formBase = iniciar(f => { if (Formularios.textoMensaje(f) != null) { mensajes.Add(Formularios.textoMensaje(f)); f.DialogResult = DialogResult.OK; } });
                    Formularios.clic(FormBase.ribbon.OrbDropDown.MenuItems.Single());
                    Formularios.esperar(() => vistos.Count == 1, 5000);
                    var frmEmpresa = (FrmEmpresa)vistos.Single();
                    ((Button)Formularios.campo(frmEmpresa, "btnEditar")).PerformClick();
                    ((TextBox)Formularios.campo(frmEmpresa, "txtNombreComercial")).Text = "NUEVO NOMBRE";
                    ((Button)Formularios.campo(frmEmpresa, "btnGrabarGeneral")).PerformClick();
                    Assert.Equal(new[] { "Información grabada exitosamente" }, mensajes);
                    // The header follows when the main window is activated again.
                    Assert.Equal(ruc + " - MI EMPRESA", formBase.Text);
                    // Calling the handler directly stands in for the main window being activated
                    // again.
                    Formularios.invocar(formBase, "FormBase_Activated", formBase, EventArgs.Empty);
                    Assert.Equal(ruc + " - NUEVO NOMBRE", formBase.Text);
                    Assert.Equal("NUEVO NOMBRE", ((Control)Formularios.campo(formBase, "glblEmpresa")).Text);
                    cerrar(formBase);
                });
            }
            finally
            {
                // Restores the trade name for the other tests, even after a failure.
                controlador = new EmpresaControlador();
                controlador.obtenerPorId(Datos.ID_EMPRESA).nombre_comercial = "MI EMPRESA";
                controlador.persistir();
            }
        }
    }
}
