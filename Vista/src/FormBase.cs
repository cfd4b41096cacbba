/*
 * Acts as the application's main window: on Load it picks or completes the company record, copies
 * its data into the global constants and builds the ribbon from the menu table. Menu entries form
 * a tree held as left/right bounds (IZQUIERDA, DERECHA) plus a parent id. cargarRibbon and
 * cargarSplitDropDown turn that tree into orb items, tabs, panels and buttons, and every clickable
 * element carries its MenuDto in Tag so one dispatcher can open the form it names. Alongside this,
 * Load starts a repeating advertisement loop, birthday e-mails, three generators and a five-second
 * licence timer. The licence results flow back through the constants, where the ad loop and the
 * Activated handler act on them.
 */
using Controlador.General;
using Controlador.Licencia;
using Dto.Licencia;
using Modelo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

namespace Vista
{
    public partial class FormBase : Form
    {
        /// <summary>
        /// Static, so each new FormBase replaces the instance other code reaches through this
        /// field; it is built in the constructor and stays hidden until the menu has been loaded.
        /// </summary>
        public static Ribbon ribbon;
        /// <summary>
        /// Counts ad-loop iterations; starting at 1 makes abrirPublicidad skip the very first
        /// iteration, which runs during Load.
        /// </summary>
        private int ejecucionesPublicidad = 1;
        /// <summary>
        /// Flat list of every menu entry, filled in inicializarParametrosSistema before
        /// cargarRibbon reads it.
        /// </summary>
        private List<Dto.General.MenuDto> listaMenu;

        /// <summary>
        /// Cancelling this token ends the advertisement loop started in Load; the licence sync
        /// cancels it when no adverts are due.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Set from outside this form; on the next activation the header is refreshed once and the
        /// flag is cleared.
        /// </summary>
        public static bool eventoActivatedInformacionEmpresa = false;
        /// <summary>
        /// Starts as an empty instance rather than null, so numero_identificacion can be tested
        /// even when no company has been chosen yet.
        /// </summary>
        private Modelo.gen_empresa entidadEmpresa = new Modelo.gen_empresa();

        /// <summary>
        /// InitializeComponent must run first so the designer controls exist. The ribbon is then
        /// created in code and added to Controls, hidden until Load has filled it.
        /// </summary>
        public FormBase()
        {
            InitializeComponent();
            ribbon = new Ribbon();
            ribbon.Font = new System.Drawing.Font("Segoe UI", 9F);
            ribbon.Location = new System.Drawing.Point(0, 0);
            ribbon.Minimized = false;
            ribbon.Name = "ribbon";
            ribbon.OrbDropDown.BorderRoundness = 8;
            ribbon.OrbDropDown.Location = new System.Drawing.Point(0, 0);
            ribbon.OrbDropDown.Name = "";
            ribbon.OrbDropDown.Size = new System.Drawing.Size(527, 447);
            ribbon.OrbDropDown.TabIndex = 0;
            ribbon.RibbonTabFont = new System.Drawing.Font("Trebuchet MS", 9F);
            ribbon.Size = new System.Drawing.Size(1237, 152);
            ribbon.TabIndex = 51;
            ribbon.TabsMargin = new System.Windows.Forms.Padding(12, 26, 20, 0);
            ribbon.Text = "ribbon1";
            ribbon.Visible = false;

            this.Controls.Add(ribbon);
        }
        
        /// <summary>
        /// Runs in a fixed order: colour constants, advert HTML, start of the ad loop, company
        /// selection, then inicializarParametrosSistema, which needs entidadEmpresa, and finally
        /// the birthday mails and the licence timer.
        /// </summary>
        private void FormBase_Load(object sender, EventArgs e)
        {
            // Colours are stored as eight-digit ARGB hex strings; for example White.ToArgb() is
            // -1, which "{0:X8}" formats as FFFFFFFF.
            Dto.General.ConstantesGlobales.COLOR_FONDO_FORM = string.Format("{0:X8}", Color.GhostWhite.ToArgb());
            Dto.General.ConstantesGlobales.COLOR_FONDO_PANEL = string.Format("{0:X8}", Color.GhostWhite.ToArgb());
            Dto.General.ConstantesGlobales.COLOR_FONDO_TAB_PAGE = string.Format("{0:X8}", Color.GhostWhite.ToArgb());
            Dto.General.ConstantesGlobales.COLOR_FONDO_DATAGRIDVIEW = string.Format("{0:X8}", Color.White.ToArgb());
            Dto.General.ConstantesGlobales.COLOR_BASE_FILA_DGV = string.Format("{0:X8}", Color.White.ToArgb());
            Dto.General.ConstantesGlobales.COLOR_ALTERNO_FILA_DGV = string.Format("{0:X8}", Color.LightYellow.ToArgb());

            #region PUBLICIDAD
            // Builds one HTML page for the upgrade advert as a single string; every fragment
            // starts with a space, so the parts stay separated once joined.
            StringBuilder code = new StringBuilder();
            code.Append(" <!DOCTYPE html>");
            code.Append(" <html style =\"font-size: 16px;\" lang=\"es\"><head>");
            code.Append(" <meta name =\"viewport\" content=\"width=device-width, initial-scale=1.0\">");
            code.Append(" <meta charset =\"utf-8\">");
            code.Append(" <meta name =\"keywords\" content=\"Selbeza Express\">");
            code.Append(" <meta name =\"description\" content=\"\">");
            code.Append(" <title> Selbeza Express </title> ");
            code.Append(" <link rel =\"stylesheet\" href=\"https://vendor.example/wp-content/uploads/2022/07/nicepage.css\" media=\"screen\">");
            code.Append(" <link rel =\"stylesheet\" href=\"https://vendor.example/wp-content/uploads/2022/07/Casa.css\" media=\"screen\">");
            code.Append(" <script class=\"u-script\" type=\"text/javascript\" src=\"https://vendor.example/wp-content/uploads/2022/07/jquery.js\" defer=\"\"></script>");
            code.Append(" <script class=\"u-script\" type=\"text/javascript\" src=\"https://vendor.example/wp-content/uploads/2022/07/nicepage.js\" defer=\"\"></script>");
            code.Append(" <meta name =\"generator\" content=\"Nicepage 4.14.1, nicepage.com\">");
            code.Append(" <link id =\"u-theme-google-font\" rel=\"stylesheet\" href=\"https://fonts.googleapis.com/css?family=Roboto:100,100i,300,300i,400,400i,500,500i,700,700i,900,900i|Open+Sans:300,300i,400,400i,500,500i,600,600i,700,700i,800,800i\">");
            code.Append(" <script type =\"application/ld+json\">{");
            code.Append(" \"@context\": \"http://schema.org\",");
            code.Append(" \"@type\": \"Organization\",");
            code.Append(" \"name\": \"\",");
            code.Append(" \"logo\": \"images/selbezaExpress64X64.png\"");
            code.Append(" }</script>");
            code.Append(" <meta name =\"theme-color\" content=\"#478ac9\">");
            code.Append(" <meta property =\"og:title\" content=\"Casa\">");
            code.Append(" <meta property =\"og:type\" content=\"website\">");
            code.Append(" </head>");
            code.Append(" <body data-home-page=\"Casa.html\" data-home-page-title=\"Casa\" class=\"u-body u-xl-mode\" data-lang=\"es\"><header class=\"u-clearfix u-header u-header\" id=\"sec-365d\"><div class=\"u-clearfix u-sheet u-valign-middle u-sheet-1\">");
            code.Append(" <a href =\"https://nicepage.com\" class=\"u-image u-logo u-image-1\" data-image-width=\"150\" data-image-height=\"129\">");
            code.Append(" <img src =\"https://vendor.example/wp-content/uploads/2022/07/selbezaExpress64X64-1.png\" class=\"u-logo-image u-logo-image-1\">");
            code.Append(" </a>");
            code.Append(" <p class=\"u-text u-text-default u-text-1\">");
            code.Append(" <span style =\"font-weight: 700; font-size: 1.25rem;\">SELBEZA Express</span>");
            code.Append(" <br>Lo mejor y rápido");
            code.Append(" </p>");
            code.Append(" </div></header>");
            code.Append(" <section class=\"u-clearfix u-grey-light-3 u-valign-middle u-section-1\" id=\"carousel_b690\">");
            code.Append(" <div class=\"u-clearfix u-layout-wrap u-layout-wrap-1\">");
            code.Append(" <div class=\"u-layout\">");
            code.Append(" <div class=\"u-layout-row\">");
            code.Append(" <div class=\"u-align-center u-container-style u-layout-cell u-left-cell u-size-30 u-layout-cell-1\">");
            code.Append(" <div class=\"u-container-layout u-valign-middle u-container-layout-1\">");
            code.Append(" <p class=\"u-text u-text-default u-text-1\">Mejora tu experiencia con nuestra versión&nbsp; Premium<span style=\"font-weight: 700;\"></span>");
            code.Append(" </p>");
            code.Append(" <img class=\"u-image u-image-contain u-image-1\" src=\"https://vendor.example/wp-content/uploads/2022/07/581deb00e50ed3ece60297241c5d81e7-1.png\" imgwidth=\"900\" imgheight=\"586\">");
            code.Append(" </div>");
            code.Append(" </div>");
            code.Append(" <div class=\"u-container-style u-layout-cell u-right-cell u-similar-fill u-size-30 u-layout-cell-2\">");
            code.Append(" <div class=\"u-container-layout u-container-layout-2\">");
            code.Append(" <h2 class=\"u-align-center u-heading-font u-text u-text-2\">");
            code.Append(" <span style =\"font-size: 1rem;\"></span>");
            code.Append(" <span style =\"font-size: 1.125rem;\"> Estás&nbsp;disfrutando de la experiencia de nuestra versión gratuita SELBEZA</span>");
            code.Append(" <br>");
            code.Append(" <br>");
            code.Append(" <span style =\"font-size: 1rem;\"></span>¿Deseas Mejores Beneficios?");
            code.Append(" </h2>");
            code.Append(" <ul class=\"u-align-left u-text u-text-3\">");
            code.Append(" <li>");
            code.Append(" <span style =\"font-size: 1.125rem;\">Uso ilimitado</span>");
            code.Append(" </li>");
            code.Append(" <li>");
            code.Append(" <span style =\"font-size: 1.125rem;\">Sin interrupciones</span>");
            code.Append(" </li>");
            code.Append(" <li>");
            code.Append(" <span style =\"font-size: 1.125rem;\">Funciones especializadas</span>");
            code.Append(" </li>");
            code.Append(" <li>");
            code.Append(" <span style =\"font-size: 1.125rem;\">Integración con otros módulos (Contabilidad, Cuentas por Cobrar, Cuentas por Pagar, Bancos, Inventario, etc, etc)</span>");
            code.Append(" </li>");
            code.Append(" </ul>");
            code.Append(" <p class=\"u-align-left u-text u-text-4\">");
            code.Append(" <span style =\"font-weight: 700; font-style: italic;\"> SELBEZA:</span> es una herramienta que te ayuda en la gestión de la información de los procesos operativos de tu empresa o negocio. <br>");
            code.Append(" <br>Adquiere el nivel de licencia que se adapte a tus necesidades y saca el máximo provecho");
            code.Append(" </p>");
            code.Append(" <p class=\"u-align-left u-text u-text-5\">");
            code.Append(" <span style =\"font-weight: 700; font-style: italic; font-size: 1.125rem;\"></span>");
            code.Append(" <span style =\"font-size: 1.125rem;\">");
            code.Append(" <span style =\"font-weight: 700;\">Contacto:</span>");
            code.Append(" <br>info @vendor.example<br>0990000000");
            code.Append(" </span>");
            code.Append(" <br>");
            code.Append(" <br>");
            code.Append(" </p>");
            code.Append(" <p class=\"u-align-center u-text u-text-6\">");
            code.Append(" <a class=\"u-active-none u-border-none u-btn u-button-link u-button-style u-hover-none u-none u-text-palette-1-base u-btn-1\" href=\"https://vendor.example/\" target=\"_blank\">www.vendor.example</a>");
            code.Append(" </p>");
            code.Append(" </div>");
            code.Append(" </div>");
            code.Append(" </div>");
            code.Append(" </div>");
            code.Append(" </div>");
            code.Append(" <div class=\"u-border-20 u-border-palette-1-base u-expanded-width u-line u-line-horizontal u-line-1\"></div>");
            code.Append(" </section>");
            code.Append(" </body></html>");
            #endregion
            
            // The page is appended to the global advert list each time Load runs.
            Dto.General.ConstantesGlobales.LISTA_PUBLICIDAD.Add(new Dto.General.GenericoDto(code.ToString()));

            // The returned task is not awaited. Its first iteration runs right away on the UI
            // thread: abrirPublicidad sees a count of 1 and shows nothing, the count becomes 2,
            // and the loop then waits for the first interval.
            var tareaPublicidad = ejecutarPeriodicamente(abrirPublicidad, tokenSource.Token);

            Controlador.General.EmpresaControlador empresaControlador = new Controlador.General.EmpresaControlador();
            // Exactly one company is used directly. With zero or several, a non-editable selection
            // dialog without a control box asks the user to choose one.
            List<Modelo.gen_empresa> listaEmpresas = empresaControlador.listarTodo();

            if (listaEmpresas.Count.Equals(1))
            {
                entidadEmpresa = listaEmpresas.FirstOrDefault();
            }
            else
            {
                Vista.General.FrmEmpresa frmEmpresa = new General.FrmEmpresa();
                frmEmpresa.editable = false;
                frmEmpresa.ControlBox = false;
                if (frmEmpresa.ShowDialog().Equals(DialogResult.OK))
                {
                    // ID_SELECCIONADO must convert to an int id. The company is read again by that
                    // id, so one saved inside the dialog is found too. If the dialog is not confirmed,
                    // entidadEmpresa stays the empty instance from the field initialiser, so the
                    // check below opens the editor as well.
                    entidadEmpresa = empresaControlador.obtenerPorId(Convert.ToInt32(frmEmpresa.ID_SELECCIONADO));
                }
            }

            // A company with no identification number is opened in the company form for its id. It
            // is then read back with a new controller, so the values entered there become the ones
            // used below.
            if (string.IsNullOrEmpty(entidadEmpresa.numero_identificacion))
            {
                Vista.General.FrmEmpresa frmEmpresa = new General.FrmEmpresa();
                frmEmpresa.editable = false;
                frmEmpresa.ID = entidadEmpresa.id_empresa;
                frmEmpresa.ShowDialog();
                empresaControlador = new Controlador.General.EmpresaControlador();
                entidadEmpresa = empresaControlador.obtenerPorId(entidadEmpresa.id_empresa);
            }

            // Must follow company selection, because it copies entidadEmpresa into the global
            // constants that the menu, the generators and the header use.
            inicializarParametrosSistema();
            notificacionCumpleaños();

            // AutoReset makes the timer fire every 5000 ms. Elapsed is raised on a thread-pool
            // thread, since no SynchronizingObject is set, so sincronizarLicencia does not run on
            // the UI thread.
            System.Timers.Timer aTimer = new System.Timers.Timer(5000);
            aTimer.AutoReset = true;
            aTimer.Elapsed += sincronizarLicencia;
            aTimer.Start();
        }

        /// <summary>
        /// Publishes the company's values to the global constants and refreshes the window header
        /// from them. It then loads the menu, builds and shows the ribbon, and starts the three
        /// per-company generators. Last, it reveals the split container and contact controls that
        /// the designer left hidden.
        /// </summary>
        private void inicializarParametrosSistema()
        {
            // Cleared on every start, so no authenticated user carries over.
            Dto.General.ConstantesGlobales.USUARIO_AUTENTICADO = string.Empty;
            // The country id is taken two parent levels above the company's geographic division.
            Dto.General.ConstantesGlobales.ID_PAIS = entidadEmpresa == null ? 0 : entidadEmpresa.gen_division_geografica.gen_division_geografica_padre.gen_division_geografica_padre.id_division_geografica;
            Dto.General.ConstantesGlobales.ID_EMPRESA = entidadEmpresa == null ? 0 : entidadEmpresa.id_empresa;
            // Null or empty identification and names are both normalised to string.Empty, so later
            // string joins such as the window title never see null.
            Dto.General.ConstantesGlobales.RUC_EMPRESA = entidadEmpresa == null ? string.Empty : string.IsNullOrEmpty(entidadEmpresa.numero_identificacion) ? string.Empty : entidadEmpresa.numero_identificacion;
            Dto.General.ConstantesGlobales.NOMBRE_COMERCIAL_EMPRESA = entidadEmpresa == null ? string.Empty : string.IsNullOrEmpty(entidadEmpresa.nombre_comercial) ? string.Empty : entidadEmpresa.nombre_comercial;
            Dto.General.ConstantesGlobales.RAZON_SOCIAL_EMPRESA = entidadEmpresa == null ? string.Empty : string.IsNullOrEmpty(entidadEmpresa.razon_social) ? string.Empty : entidadEmpresa.razon_social;
            Dto.General.ConstantesGlobales.RUTA_CERTIFICADO_ELECTRONICO = entidadEmpresa == null ? string.Empty : entidadEmpresa.ruta_certificado_electronico;
            // When there is no company, vouchers go to resources\vouchers\authorized under the
            // application path.
            Dto.General.ConstantesGlobales.RUTA_COMPROBANTE_ELECTRONICO = entidadEmpresa == null ? Conexion.RUTA_APLICACION + "\\resources\\vouchers\\authorized\\" : entidadEmpresa.ruta_comprobante_electronico;

            inicializarInformacionEmpresa();

            listaMenu = new List<Dto.General.MenuDto>();

            MenuControlador menuControlador = new MenuControlador();
            // Maps each menu entity to a MenuDto. The code uses IZQUIERDA and DERECHA as nested
            // bounds: an entry lies inside another when its IZQUIERDA is larger and its DERECHA
            // smaller. With a parent at 1..10, for example, an entry at 2..3 falls inside it.
            listaMenu = menuControlador.listarTodo().Select(a => new Dto.General.MenuDto {
                MODULO = string.Empty,
                MENUID = a.id_menu,
                PADREID = a.id_padre,
                NIVEL = a.nivel,
                NOMBRE = a.nombre,
                CODIGO = a.codigo,
                INDAGRUPAMIENTO = a.es_agrupador,
                IZQUIERDA = a.izquierda,
                DERECHA = a.derecha,
                ORDEN = a.orden,
                ACCIONCODIGO = a.accion,
                RUTA = a.ruta
            }).ToList();

            // Has to follow the menu load, because cargarRibbon reads listaMenu.
            cargarRibbon();

            ribbon.Visible = true;

            // These are async void calls: Load does not wait for them. Each reads ID_EMPRESA,
            // which was set above.
            generarTiposTransaccionEmpresa();
            generarSecuenciaSistema();
            generarSecuenciaSRI();

            scPrincipal.Visible = true;
            lblContacto.Visible = true;
            lnkLblPagina.Visible = true;
        }

        /// <summary>
        /// Adds a support button to the quick-access bar. It then fills the orb menu from the
        /// ADMINISTRACIÓN subtree and adds one tab for every other level-1 entry, with panels and
        /// buttons beneath it.
        /// </summary>
        private void cargarRibbon()
        {
            Controlador.UtilitarioControlador controlador = new Controlador.UtilitarioControlador();

            RibbonButton rbnBtnSoporte = new RibbonButton();
            rbnBtnSoporte.Name = "Soporte";
            rbnBtnSoporte.Text = "Soporte";
            rbnBtnSoporte.MinSizeMode = RibbonElementSizeMode.None;
            rbnBtnSoporte.ToolTip = "Soporte:\n0990000000\ninfo@vendor.example";
            rbnBtnSoporte.MinSizeMode = RibbonElementSizeMode.None;
            rbnBtnSoporte.Style = RibbonButtonStyle.Normal;
            rbnBtnSoporte.SmallImage = Vista.Properties.Resources.soporte16X16;
            // This button carries no MenuDto; its click opens the support information window
            // instead of going through ejecutarAccionMenu.
            rbnBtnSoporte.Click += ribbonButtonQuick_Click;

            ribbon.QuickAccessToolbar.Items.Add(rbnBtnSoporte);

            ribbon.Height = 150;
            ribbon.OrbText = "Administración";
            ribbon.OrbDropDown.BorderRoundness = 8;

            try
            {
                // Selects the ADMINISTRACIÓN entry and everything inside its bounds; both
                // comparisons are inclusive, so the entry itself is part of the list. If no entry
                // has that name, FirstOrDefault returns null and the resulting exception is caught
                // below, which leaves the orb menu empty.
                List<Dto.General.MenuDto> lstMenu = listaMenu.Where(a => a.IZQUIERDA >= listaMenu.Where(b => b.NOMBRE.Equals("ADMINISTRACIÓN")).FirstOrDefault().IZQUIERDA && a.DERECHA <= listaMenu.Where(b => b.NOMBRE.Equals("ADMINISTRACIÓN")).FirstOrDefault().DERECHA).ToList();
                // Only level-2 entries of that subtree become orb items. NIVEL is nullable, so a
                // null level throws, and that is also caught below.
                foreach (Dto.General.MenuDto reg in lstMenu.Where(a => a.NIVEL.Value.Equals((short)2)).ToList())
                {
                    RibbonOrbMenuItem rbnBtn = new RibbonOrbMenuItem();
                    rbnBtn.Text = reg.NOMBRE;
                    if (!string.IsNullOrEmpty(reg.RUTA))
                    {
                        // Menu icons are loaded from resources\images\iconosMenu under the
                        // application path. They are resized to 32x32 for orb and drop-down items
                        // and 16x16 for plain buttons; the file's image is released once resized.
                        using (Image icono = Image.FromFile(Conexion.RUTA_APLICACION + "resources\\images\\iconosMenu\\" + reg.RUTA))
                        {
                            rbnBtn.SmallImage = controlador.redimensionarImagen(icono, 32, 32);
                        }
                    }
                    // A grouping entry becomes a left-opening drop-down. It starts with an
                    // "Acciones" separator, followed by the entry's direct children from the
                    // subtree; each child keeps its MenuDto in Tag for the click handler.
                    if (reg.INDAGRUPAMIENTO)
                    {
                        rbnBtn.Style = RibbonButtonStyle.DropDown;
                        rbnBtn.DropDownArrowDirection = RibbonArrowDirection.Left;

                        RibbonSeparator rbSeparator = new RibbonSeparator();
                        rbSeparator.Text = "Acciones";
                        rbnBtn.DropDownItems.Add(rbSeparator);

                        foreach (Dto.General.MenuDto regHijo in lstMenu.Where(a => a.PADREID == reg.MENUID).ToList())
                        {
                            RibbonDescriptionMenuItem rbnBtnDescriptionMenuItem = new RibbonDescriptionMenuItem();
                            rbnBtnDescriptionMenuItem.Text = regHijo.NOMBRE;
                            rbnBtnDescriptionMenuItem.Description = regHijo.NOMBRE;
                            rbnBtnDescriptionMenuItem.Tag = regHijo;
                            if (!string.IsNullOrEmpty(regHijo.RUTA))
                            {
                                using (Image icono = Image.FromFile(Conexion.RUTA_APLICACION + "resources\\images\\iconosMenu\\" + regHijo.RUTA))
                                {
                                    rbnBtnDescriptionMenuItem.SmallImage = controlador.redimensionarImagen(icono, 32, 32);
                                }
                            }
                            rbnBtnDescriptionMenuItem.Click += ribbonDescriptionMenuItem_Click;

                            rbnBtn.DropDownItems.Add(rbnBtnDescriptionMenuItem);
                        }
                    }
                    else
                    {
                        // A non-grouping entry is clickable itself and carries its own MenuDto.
                        rbnBtn.Style = RibbonButtonStyle.Normal;
                        rbnBtn.Tag = reg;
                        rbnBtn.Click += ribbonOrbMenuItem_Click;
                    }

                    ribbon.OrbDropDown.MenuItems.Add(rbnBtn);
                }
            }
            catch (Exception)
            {
                // An exception anywhere in the orb menu ends that part without a message, and
                // building moves on to the tabs.
                ;
            }

            // Each level-1 entry except ADMINISTRACIÓN becomes a tab, its children become panels,
            // and their children become buttons. This part is outside the try, so a failure here
            // propagates out of Load; an entry without a parent id is nobody's child.
            foreach (Dto.General.MenuDto reg in listaMenu.Where(a => a.NIVEL.Value.Equals((short)1) && !a.NOMBRE.Equals("ADMINISTRACIÓN")).ToList())
            {
                // Tab name, text and tooltip all come from the menu entry's name.
                RibbonTab rbnTb = new RibbonTab();
                rbnTb.Name = reg.NOMBRE;
                rbnTb.Text = reg.NOMBRE;
                rbnTb.ToolTip = reg.NOMBRE;

                ribbon.Tabs.Add(rbnTb);

                // Direct children of the level-1 entry become panels.
                foreach (Dto.General.MenuDto regn in listaMenu.Where(a => a.PADREID == reg.MENUID).ToList())
                {
                    RibbonPanel rbnPnl = new RibbonPanel();
                    rbnPnl.Name = regn.NOMBRE;
                    rbnPnl.Text = regn.NOMBRE;

                    // Direct children of each panel entry become its buttons.
                    foreach (Dto.General.MenuDto regnp in listaMenu.Where(a => a.PADREID == regn.MENUID).ToList())
                    {
                        RibbonButton rbnBtn = new RibbonButton();
                        rbnBtn.Name = regnp.NOMBRE;
                        rbnBtn.Text = regnp.NOMBRE;
                        rbnBtn.ToolTip = regnp.NOMBRE;

                        // A grouping button gets a 32x32 large image and a drop-down.
                        // cargarSplitDropDown fills it with the entries strictly inside this
                        // button's bounds.
                        if (regnp.INDAGRUPAMIENTO)
                        {
                            if (!string.IsNullOrEmpty(regnp.RUTA))
                            {
                                using (Image icono = Image.FromFile(Conexion.RUTA_APLICACION + "resources\\images\\iconosMenu\\" + regnp.RUTA))
                                {
                                    rbnBtn.LargeImage = controlador.redimensionarImagen(icono, 32, 32);
                                }
                            }
                            rbnBtn.MinSizeMode = RibbonElementSizeMode.Medium;
                            rbnBtn.Style = RibbonButtonStyle.DropDown;
                            cargarSplitDropDown(listaMenu.Where(a => a.IZQUIERDA > regnp.IZQUIERDA && a.DERECHA < regnp.DERECHA).ToList(), rbnBtn, regnp.MENUID);
                        }
                        else
                        {
                            // A leaf button gets a 16x16 icon, stays compact and opens its menu
                            // action when clicked.
                            if(regnp.RUTA!=null)
                            {
                                using (Image icono = Image.FromFile(Conexion.RUTA_APLICACION + "resources\\images\\iconosMenu\\" + regnp.RUTA))
                                {
                                    rbnBtn.SmallImage = controlador.redimensionarImagen(icono, 16, 16);
                                }
                            }
                            rbnBtn.Tag = regnp;
                            rbnBtn.MaxSizeMode = RibbonElementSizeMode.Compact;
                            rbnBtn.Style = RibbonButtonStyle.Normal;
                            rbnBtn.Click += RibbonButton_Click;
                        }

                        rbnPnl.Items.Add(rbnBtn);
                    }

                    rbnTb.Panels.Add(rbnPnl);
                }
            }
        }

        /// <summary>
        /// Opens the support information window modeless, so more than one can be open at a time.
        /// </summary>
        private void ribbonButtonQuick_Click(object sender, EventArgs e)
        {
            Vista.General.FrmInformacionSoporteTecnico frmInformacionSoporteTecnico = new General.FrmInformacionSoporteTecnico();
            frmInformacionSoporteTecnico.Show();
        }

        /// <summary>
        /// Adds one drop-down item for each entry in the given list whose parent is padreId. The
        /// list holds only the entries strictly inside the parent's bounds. A grouping child
        /// becomes a split drop-down and recurses on the entries strictly inside its own bounds.
        /// Because each call receives a smaller subset, the recursion stops at the leaves; the
        /// parameter hides the listaMenu field.
        /// </summary>
        private void cargarSplitDropDown(List<Dto.General.MenuDto> listaMenu, RibbonButton rbnBtn, short padreId)
        {
            Controlador.UtilitarioControlador controlador = new Controlador.UtilitarioControlador();

            foreach (Dto.General.MenuDto reg in listaMenu.Where(a => a.PADREID.Equals(padreId)).ToList())
            {

                RibbonButton rbnBtnDM = new RibbonButton();
                rbnBtnDM.Name = reg.NOMBRE;
                rbnBtnDM.Text = reg.NOMBRE;
                rbnBtnDM.MinSizeMode = RibbonElementSizeMode.None;
                rbnBtnDM.ToolTip = reg.NOMBRE;

                if (reg.RUTA != null)
                {
                    using (Image icono = Image.FromFile(Conexion.RUTA_APLICACION + "resources\\images\\iconosMenu\\" + reg.RUTA))
                    {
                        rbnBtnDM.SmallImage = controlador.redimensionarImagen(icono, 16, 16);
                    }
                }

                if (reg.INDAGRUPAMIENTO)
                {
                    rbnBtnDM.Style = RibbonButtonStyle.SplitDropDown;
                    cargarSplitDropDown(listaMenu.Where(a => a.IZQUIERDA > reg.IZQUIERDA && a.DERECHA < reg.DERECHA).ToList(), rbnBtnDM, reg.MENUID);
                }
                else
                {
                    // Only leaf items carry a MenuDto and a click handler; split drop-downs just
                    // open further items.
                    rbnBtnDM.Tag = reg;
                    rbnBtnDM.MinSizeMode = RibbonElementSizeMode.None;
                    rbnBtnDM.Style = RibbonButtonStyle.Normal;
                    rbnBtnDM.Click += RibbonButton_Click;
                }

                rbnBtn.DropDownItems.Add(rbnBtnDM);
            }
        }

        /// <summary>
        /// The three click handlers differ only in the sender type they cast. Each expects the
        /// MenuDto that cargarRibbon or cargarSplitDropDown stored in Tag.
        /// </summary>
        private void RibbonButton_Click(object sender, EventArgs e)
        {
            RibbonButton boton = (RibbonButton)sender;

            ejecutarAccionMenu((Dto.General.MenuDto)boton.Tag,false);
        }

        private void ribbonDescriptionMenuItem_Click(object sender, EventArgs e)
        {
            RibbonDescriptionMenuItem item = (RibbonDescriptionMenuItem)sender;

            ejecutarAccionMenu((Dto.General.MenuDto)item.Tag, false);
        }

        private void ribbonOrbMenuItem_Click(object sender, EventArgs e)
        {
            RibbonOrbMenuItem item = (RibbonOrbMenuItem)sender;

            ejecutarAccionMenu((Dto.General.MenuDto)item.Tag, false);
        }

        /// <summary>
        /// ACCIONCODIGO holds a type name relative to the Vista namespace, optionally followed by a
        /// comma and a value. For "General.FrmEmpresa,ABC", the type Vista.General.FrmEmpresa is
        /// created and its Tag is set to "ABC". Codes starting with "Activador" open nothing here.
        /// An empty code shows an information message. A name with no matching type in this
        /// assembly does nothing, and a type that is not a Form fails at the cast.
        /// </summary>
        private void ejecutarAccionMenu(Dto.General.MenuDto menu,bool desdePanel)
        {
            string[] parametro = menu.ACCIONCODIGO.Split(',');
            string codigoAccionMenu = parametro[0];

            string nombreClase = "Vista.";

            if (codigoAccionMenu.StartsWith("Activador"))
            {
                nombreClase = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(codigoAccionMenu))
                {
                    MessageBox.Show(null, "Esta funcionalidad no está disponible en la versión Express", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    Type obType = System.Reflection.Assembly.GetExecutingAssembly().GetType(nombreClase + codigoAccionMenu);

                    if (obType != null)
                    {
                        // Activator.CreateInstance needs a public parameterless constructor on the
                        // target form.
                        Form formulario = (Form)Activator.CreateInstance(obType);

                        if (parametro.Length > 1)
                        {
                            formulario.Tag = parametro[1];
                        }

                        formulario.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Runs the generator for the current company on a thread-pool thread. Being async void,
        /// the caller cannot await it or observe its result.
        /// </summary>
        private async void generarTiposTransaccionEmpresa()
        {
            await Task.Run(() => {
                Controlador.General.TipoTransaccionEmpresaControlador controlador = new Controlador.General.TipoTransaccionEmpresaControlador();
                controlador.generarPorIdEmpresa(Dto.General.ConstantesGlobales.ID_EMPRESA);
            });
        }

        /// <summary>
        /// Same pattern as generarTiposTransaccionEmpresa, for the system sequences.
        /// </summary>
        private async void generarSecuenciaSistema()
        {
            await Task.Run(() =>
            {
                Controlador.General.SecuenciaSistemaControlador controlador = new Controlador.General.SecuenciaSistemaControlador();
                controlador.generarPorIdEmpresa(Dto.General.ConstantesGlobales.ID_EMPRESA);
            });
        }

        /// <summary>
        /// Same pattern again, for the sequences handled by SecuenciaSRIControlador.
        /// </summary>
        private async void generarSecuenciaSRI()
        {
            await Task.Run(() =>
            {
                Controlador.General.SecuenciaSRIControlador controlador = new Controlador.General.SecuenciaSRIControlador();
                controlador.generarPorIdEmpresa(Dto.General.ConstantesGlobales.ID_EMPRESA);
            });
        }

        /// <summary>
        /// Repeats forever: run the action, bump the counter, then wait for the interval. The
        /// interval constant is read on every pass, so a change made by the licence sync applies
        /// from the next wait. Cancelling the token ends the wait with a TaskCanceledException,
        /// which ends the loop and faults the returned task.
        /// </summary>
        private async Task ejecutarPeriodicamente(Action action, CancellationToken token)
        {
            while (true)
            {
                action();

                ejecucionesPublicidad++;

                await Task.Delay(TimeSpan.FromMinutes(Dto.General.ConstantesGlobales.MINUTOS_INTERVALO_EJECUCION_PUBLICIDAD), token);
            }
        }

        /// <summary>
        /// The await in the loop resumes on the UI context captured in Load, so the modal advert
        /// shows on the UI thread. While it is open, the loop does not move on to its next wait.
        /// </summary>
        private void abrirPublicidad()
        {
            if (ejecucionesPublicidad > 1)
            {
                Vista.General.FrmPublicidad frmPublicidad = new General.FrmPublicidad();
                frmPublicidad.ShowDialog();
            }
        }

        /// <summary>
        /// The licence sync sets FINALIZAR_SISTEMA from the timer thread; the application exits at
        /// the next activation of this window after that.
        /// </summary>
        private void FormBase_Activated(object sender, EventArgs e)
        {
            if (Dto.General.ConstantesGlobales.FINALIZAR_SISTEMA)
            {
                Application.Exit();
            }

            // The flag is cleared before the refresh, so each time it is set the header is
            // refreshed only once.
            if(eventoActivatedInformacionEmpresa)
            {
                eventoActivatedInformacionEmpresa = false;
                inicializarInformacionEmpresa();
            }

        }
       
        /// <summary>
        /// The title joins the identification and the trade name with " - ". With an empty
        /// identification and a name of Demo, for example, it reads " - Demo". The animated label
        /// then shows the name and becomes visible.
        /// </summary>
        public void inicializarInformacionEmpresa()
        {
            this.Text = Dto.General.ConstantesGlobales.RUC_EMPRESA + " - " + Dto.General.ConstantesGlobales.NOMBRE_COMERCIAL_EMPRESA;
            glblEmpresa.Text = Dto.General.ConstantesGlobales.NOMBRE_COMERCIAL_EMPRESA;
            glblEmpresa.Visible = true;
        }

        /// <summary>
        /// Hands the link text to Process.Start, which passes the address to the shell to open.
        /// </summary>
        private void lnkLblPagina_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(lnkLblPagina.Text);
        }

        /// <summary>
        /// Runs on a thread-pool thread and goes ahead only if the company has at least one e-mail
        /// entry not marked deleted. Each third party whose birthday is today gets an HTML
        /// greeting. The recipient is the main e-mail, or the alternate one when the main one is
        /// empty. Company name and phone lines are added only when they are non-empty, and no
        /// attachments are sent.
        /// </summary>
        private async void notificacionCumpleaños()
        {
             await Task.Run(() =>
             {
                 var email = entidadEmpresa.gen_cliente_email.FirstOrDefault(a => !a.borrado);
                 if (email != null)
                 {
                     Controlador.UtilitarioControlador controlador = new Controlador.UtilitarioControlador();
                     TerceroControlador terceroControlador = new TerceroControlador();
                     List<String> listaArchivoAdjunto = new List<string>();

                     foreach (var tercero in terceroControlador.listarPorFechaNacimientoActualPorIdEmpresa(Dto.General.ConstantesGlobales.ID_EMPRESA))
                     {
                         List<String> listaEmail = new List<String> { string.IsNullOrEmpty(tercero.email) ? tercero.email_alterno : tercero.email };
                         controlador.enviarCorreoElectronico(listaEmail, "Feliz Cumpleaños", "Estimad@ "
                                                 + tercero.razon_social + "<br/><br/>"
                                                 + "Felicidades por tu cumpleaños, que tus deseos se cumplan y que la vida te regale muchos momentos de felicidad" + "<br/><br/>"
                                                 + "Con mucha estima,"
                                                 + (string.IsNullOrEmpty(entidadEmpresa.razon_social) ? string.Empty : ("<br/>" + entidadEmpresa.razon_social))
                                                 + (string.IsNullOrEmpty(entidadEmpresa.telefono) ? string.Empty : ("<br/>" + entidadEmpresa.telefono))
                                                 + (string.IsNullOrEmpty(entidadEmpresa.telefono_movil) ? string.Empty : ("<br/>" + entidadEmpresa.telefono_movil)),
                                                 listaArchivoAdjunto);
                     }
                 }
             });
        }

        /// <summary>
        /// Called every five seconds by the timer. The work runs only while the synchronized flag
        /// is false or today's date is past FECHA_ACTUAL; otherwise each tick does nothing. After
        /// one successful sync, the next one is due once the date moves past the date the licence
        /// reported.
        /// </summary>
        private async void sincronizarLicencia(Object source, ElapsedEventArgs e)
        {
            await Task.Run(() =>
            {
                if (!Dto.General.ConstantesGlobales.SINCRONIZADO_CON_SW_SELBEZA || DateTime.Now.Date > Dto.General.ConstantesGlobales.FECHA_ACTUAL)
                {
                    //cuando cambia el dia actual
                    Dto.General.ConstantesGlobales.SINCRONIZADO_CON_SW_SELBEZA = false;
                    // The exit request is cleared before the new check, so an earlier lock lasts
                    // only if this response sets it again.
                    Dto.General.ConstantesGlobales.FINALIZAR_SISTEMA = false;

                    ValidacionLicenciaControlador controlador = new ValidacionLicenciaControlador();
                    string respuestaSincronizacion = controlador.obtenerInformacionLicencia();
                    
                    // The raw response is stored first. An "OBLI" notification further down
                    // replaces it with that notification's message.
                    Dto.General.ConstantesGlobales.MENSAJE_OBLIGACION = respuestaSincronizacion;

                    // A response containing the name-resolution failure text is left unparsed, so
                    // the flag stays false and the next tick tries again.
                    if (!(respuestaSincronizacion.ToUpper().Contains("NO SE PUEDE RESOLVER EL NOMBRE REMOTO")))
                    {
                        if (respuestaSincronizacion.Contains("<span id=\"lblResultado\">"))
                        {
                            // Keeps the text between the end of the first lblResultado opening tag
                            // and the last "</span>". If the tag ends at index 30 and the last
                            // closing tag starts at 50, for example, 20 characters are kept.
                            respuestaSincronizacion = respuestaSincronizacion.Substring(respuestaSincronizacion.IndexOf("<span id=\"lblResultado\">") + "<span id=\"lblResultado\">".Length, respuestaSincronizacion.LastIndexOf("</span>") - (respuestaSincronizacion.IndexOf("<span id=\"lblResultado\">") + "<span id=\"lblResultado\">".Length));

                            if (!string.IsNullOrEmpty(respuestaSincronizacion) && respuestaSincronizacion.Contains("{"))
                            {
                                Controlador.UtilitarioControlador utilitarioControlador = new Controlador.UtilitarioControlador();
                               
                                ListaLicenciasDto listaLicencias = utilitarioControlador.JSonAObjeto<ListaLicenciasDto>(respuestaSincronizacion);

                                if (listaLicencias.listaLicencia != null)
                                {
                                    if (!listaLicencias.listaLicencia.Count.Equals(0))
                                    {
                                        LicenciaDto licencia = listaLicencias.listaLicencia.FirstOrDefault();

                                        // Setting the flag stops the later ticks from contacting
                                        // the licence service again until the date changes.
                                        Dto.General.ConstantesGlobales.SINCRONIZADO_CON_SW_SELBEZA = true;
                                        Dto.General.ConstantesGlobales.ES_DEMO = licencia.esDemo;
                                        Dto.General.ConstantesGlobales.DIAS_DISPONIBLES_LICENCIA_PRUEBA = licencia.diasDisponibles;
                                        // No adverts (0 per day) for a non-demo licence with a
                                        // payment date set, where year 1 means the date is unset.
                                        // Otherwise the per-day count depends on whether
                                        // diasDisponibles is zero or more, or negative.
                                        Dto.General.ConstantesGlobales.VECES_PUBLICIDAD_X_DIA = (!Dto.General.ConstantesGlobales.ES_DEMO && !licencia.fechaProximoPago.Year.Equals(1)) ? 0 : licencia.diasDisponibles >= 0 ? licencia.numeroVecesXDiaPublicidadConDiasDisponibles : licencia.numeroVecesXDiaPublicidadSinDiasDisponibles;
                                        // Spreads the adverts over a 1440-minute day: 3 per day
                                        // gives an interval of 480 minutes, and 0 gives an
                                        // interval of 0.
                                        Dto.General.ConstantesGlobales.MINUTOS_INTERVALO_EJECUCION_PUBLICIDAD = (double)(Dto.General.ConstantesGlobales.VECES_PUBLICIDAD_X_DIA.Equals(0) ? 0 : 1440 / Dto.General.ConstantesGlobales.VECES_PUBLICIDAD_X_DIA);

                                        // An interval of 0 cancels the ad loop. The token source
                                        // is never replaced, so a later non-zero interval does not
                                        // restart it.
                                        if (Dto.General.ConstantesGlobales.MINUTOS_INTERVALO_EJECUCION_PUBLICIDAD.Equals(0d))
                                        {
                                            tokenSource.Cancel();
                                        }

                                        Dto.General.ConstantesGlobales.LIMITE_COMPROBANTES = licencia.limiteTransaccionesElectronicas;

                                        // A missing plan code defaults to MENSUAL.
                                        Dto.General.ConstantesGlobales.PLAN_PAGO = licencia.codigoPlanPago == null ? "MENSUAL" : licencia.codigoPlanPago;
                                        // A year-1 date means the response left the field unset,
                                        // so the previous value is kept; the same rule applies to
                                        // FECHA_ACTUAL below.
                                        Dto.General.ConstantesGlobales.FECHA_PAGO = licencia.fechaProximoPago.Year.Equals(1) ? Dto.General.ConstantesGlobales.FECHA_PAGO : licencia.fechaProximoPago;
                                        Dto.General.ConstantesGlobales.PAGADO = licencia.pagado;

                                        Dto.General.ConstantesGlobales.FECHA_ACTUAL = licencia.fechaActual.Year.Equals(1) ? Dto.General.ConstantesGlobales.FECHA_ACTUAL : licencia.fechaActual;

                                        // Only the first notification whose type mnemonic is
                                        // "OBLI" is acted on.
                                        NotificacionesDto notificacion = licencia.listaNotificaciones.FirstOrDefault(a => a.nemonicoTipo.Equals("OBLI"));

                                        if (notificacion != null)
                                        {
                                            Dto.General.ConstantesGlobales.MENSAJE_OBLIGACION = notificacion.mensaje;

                                            // With days remaining, a warning balloon shows for 20
                                            // seconds from the tray icon. With none left, the exit
                                            // flag is set and a modal message is shown; the
                                            // Activated handler then closes the application.
                                            if (notificacion.diasDisponibles > 0)
                                            {
                                                ntfyObligacionesPendientes.BalloonTipIcon = ToolTipIcon.Warning;
                                                ntfyObligacionesPendientes.Text = "SELBEZA";
                                                ntfyObligacionesPendientes.BalloonTipTitle = notificacion.mensaje;
                                                ntfyObligacionesPendientes.BalloonTipText = ".";
                                                ntfyObligacionesPendientes.ShowBalloonTip(20000);
                                            }
                                            else
                                            {
                                                Dto.General.ConstantesGlobales.FINALIZAR_SISTEMA = true;
                                                MessageBox.Show(null, "Tiene obligacion(es) de pago pendiente(s)\n\nComuníquese inmediatamente con soporte técnico SELBEZA", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            });
        }
    }
}
