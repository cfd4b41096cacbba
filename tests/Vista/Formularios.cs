using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Modelo;

namespace Tests.Vista
{
    /// <summary>
    /// Helpers for driving the program's windows under Xvfb: a UI thread per test, a WinForms timer that answers
    /// the modal dialogs the program opens (they keep pumping its messages), reflection on private members,
    /// and a tiny SMTP sink.
    /// </summary>
    public static class Formularios
    {
        /// <summary>
        /// Runs the action on a new STA thread (the windows' thread) and rethrows what it throws. The thread gets a
        /// context of its own that esperar pumps: Mono's WindowsFormsSynchronizationContext posts to a control of the
        /// first thread that used it, so the program's awaits would not come back on a later test's thread.
        /// </summary>
        public static void enUi(Action accion)
        {
            Exception error = null;
            var hilo = new Thread(() =>
            {
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new Contexto());
                try { accion(); } catch (Exception e) { error = e; }
            });
            hilo.SetApartmentState(ApartmentState.STA);
            hilo.Start();
            hilo.Join();
            if (error != null) throw new Exception(error.Message, error);
        }

        /// <summary>Pumps messages until the condition holds; false after the timeout.</summary>
        public static bool esperar(Func<bool> condicion, int milisegundos = 20000)
        {
            var fin = DateTime.Now.AddMilliseconds(milisegundos);
            while (!condicion())
            {
                if (DateTime.Now > fin) return false;
                Application.DoEvents();
                (SynchronizationContext.Current as Contexto)?.ejecutarPendientes();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// From now on, each new visible form but the main window goes once to the handler (on the UI thread, also
        /// inside a modal dialog's loop). Every form it saw is kept in vistos. Posted work runs from a second timer, so
        /// a dialog that work opens is still answered (a timer does not tick again inside its own tick).
        /// </summary>
        public static void atender(Action<Form> manejador, List<Form> vistos)
        {
            var formularios = new System.Windows.Forms.Timer { Interval = 50 };
            formularios.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Visible && !(f is global::Vista.FormBase) && !vistos.Contains(f)) { vistos.Add(f); manejador(f); }
            };
            var pendientes = new System.Windows.Forms.Timer { Interval = 50 };
            pendientes.Tick += (s, e) => (SynchronizationContext.Current as Contexto)?.ejecutarPendientes();
            formularios.Start();
            pendientes.Start();
        }

        /// <summary>The text of a Mono MessageBox form (null for other forms).</summary>
        public static string textoMensaje(Form f) => f.GetType().Name == "MessageBoxForm" ? (string)campo(f, "msgbox_text") : null;

        public static object campo(object o, string nombre)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var c = t.GetField(nombre, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (c != null) return c.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, nombre);
        }

        public static void asignar(object o, string nombre, object valor) =>
            o.GetType().GetField(nombre, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, valor);

        public static object invocar(object o, string metodo, params object[] argumentos) =>
            o.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, argumentos);

        /// <summary>What a click on a ribbon item does (the stand-in raises Click with the item as sender).</summary>
        public static void clic(RibbonItem item) => invocar(item, "OnClick");

        /// <summary>The text the report viewer shows on its first tab (the report as text).</summary>
        public static string textoVisor(Control visor) =>
            ((TabControl)visor.Controls[0]).TabPages[0].Controls.OfType<TextBox>().Single().Text.Replace("\r", "");

        /// <summary>The text lines of a PDF the Crystal stand-in wrote (uncompressed "(...) Tj" strings); lines it wrapped are joined again.</summary>
        public static string textoPdf(string archivo)
        {
            string pdf = Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(archivo));
            if (!pdf.StartsWith("%PDF-")) return null;
            return string.Concat(System.Text.RegularExpressions.Regex.Matches(pdf, @"^\((.*)\) Tj T\*$", System.Text.RegularExpressions.RegexOptions.Multiline)
                .Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value.Replace("\\(", "(").Replace("\\)", ")").Replace("\\\\", "\\")));
        }
    }

    /// <summary>The UI thread's context: work posted to it runs when the thread pumps (esperar, or a modal dialog's timer).</summary>
    class Contexto : SynchronizationContext
    {
        readonly System.Collections.Concurrent.ConcurrentQueue<Tuple<SendOrPostCallback, object>> pendientes = new System.Collections.Concurrent.ConcurrentQueue<Tuple<SendOrPostCallback, object>>();

        public override void Post(SendOrPostCallback d, object state) => pendientes.Enqueue(Tuple.Create(d, state));

        public void ejecutarPendientes()
        {
            for (int n = pendientes.Count; n > 0 && pendientes.TryDequeue(out var p); n--) p.Item1(p.Item2);
        }
    }

    /// <summary>A database restored from INIT.bak for one test class (as BaseDatos does); the run's own one is restored on Dispose.</summary>
    public class BaseNueva : IDisposable
    {
        readonly string cadena = Conexion.CADENA_CONEXION, nombre = Conexion.NOMBRE_BASE_DATOS;
        public readonly bool creada;

        public BaseNueva()
        {
            Thread.Sleep(2);
            creada = new BaseDatos().creada;
        }

        public void Dispose()
        {
            Conexion.CADENA_CONEXION = cadena;
            Conexion.NOMBRE_BASE_DATOS = nombre;
            // The 5 s licence timers of the main windows opened are local to Load and can't be
            // stopped: marked as synced for today, they stop querying (a later test that breaks
            // the connection on purpose would otherwise crash the run from their thread).
            Dto.General.ConstantesGlobales.SINCRONIZADO_CON_SW_SELBEZA = true;
            Dto.General.ConstantesGlobales.FECHA_ACTUAL = DateTime.Now.Date;
        }
    }
}
