using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Modelo;

namespace Tests.Vista
{
    /// <summary>
    /// Drives the program's forms as a user would: handlers and controls by name, and the modal
    /// windows a handler opens (message boxes, pickers) answered from a timer inside their loop.
    /// </summary>
    public static class EmpresaApoyo
    {
        const BindingFlags MIEMBRO = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>A control or field of the form, by name.</summary>
        public static T Campo<T>(object formulario, string nombre)
        {
            return (T)formulario.GetType().GetField(nombre, MIEMBRO).GetValue(formulario);
        }

        /// <summary>Calls a handler (sender the form, EventArgs.Empty) or a method with the given arguments.</summary>
        public static object Invocar(object formulario, string metodo, params object[] argumentos)
        {
            MethodInfo m = formulario.GetType().GetMethod(metodo, MIEMBRO);
            return m.Invoke(formulario, argumentos.Length == 0 && m.GetParameters().Length == 2 ? new object[] { formulario, EventArgs.Empty } : argumentos);
        }

        /// <summary>
        /// Runs accion; every message box it shows is closed with OK and its text returned, and
        /// every other modal window is handed to responder (null or false: cancelled).
        /// </summary>
        public static List<string> Responder(Action accion, Func<Form, bool> responder = null)
        {
            var mensajes = new List<string>();
            var vistos = new HashSet<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(a => a.Modal && a.Visible && !vistos.Contains(a)).ToList())
                {
                    vistos.Add(f);
                    if (f.GetType().FullName.Contains("MessageBox"))
                    {
                        mensajes.Add(f.GetType().GetFields(MIEMBRO).Where(a => a.FieldType == typeof(string)).Select(a => (string)a.GetValue(f)).FirstOrDefault(a => !string.IsNullOrEmpty(a) && a != f.Text));
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (responder == null || !responder(f))
                    {
                        f.DialogResult = DialogResult.Cancel;
                    }
                }
            };
            timer.Start();
            try
            {
                accion();
            }
            finally
            {
                timer.Dispose();
            }
            return mensajes;
        }

        /// <summary>In a picker (FrmCatalogo, FrmDivisionGeografica): types the filter, then chooses the row named nombre.</summary>
        public static bool Elegir(Form picker, string filtro, string nombre)
        {
            if (filtro != null)
            {
                Campo<TextBox>(picker, "txtFiltro").Text = filtro;
            }
            DataGridView lista = Campo<DataGridView>(picker, "dgvLista");
            DataGridViewRow fila = lista.Rows.Cast<DataGridViewRow>().FirstOrDefault(a => nombre.Equals(a.Cells["NOMBRE"].Value));
            if (fila == null)
            {
                return false;
            }
            lista.CurrentCell = fila.Cells["NOMBRE"];
            Invocar(picker, "btnSeleccionar_Click");
            return true;
        }

        /// <summary>Names shown in a picker's list.</summary>
        public static List<string> Nombres(Form picker)
        {
            return Campo<DataGridView>(picker, "dgvLista").Rows.Cast<DataGridViewRow>().Select(a => a.Cells["NOMBRE"].Value.ToString()).ToList();
        }

        /// <summary>
        /// An open company screen, as the menu opens it. The application folders the install
        /// makes (logos, certificates, vouchers) exist under Conexion.RUTA_APLICACION.
        /// </summary>
        public static global::Vista.General.FrmEmpresa AbrirEmpresa(bool editable = true, int id = 0)
        {
            foreach (string carpeta in new[] { "images", "vouchers/certificate", "vouchers/authorized" })
            {
                Directory.CreateDirectory(Path.Combine(Conexion.RUTA_APLICACION, "resources", carpeta));
            }
            var frm = new global::Vista.General.FrmEmpresa { editable = editable, ID = id };
            frm.Show();
            return frm;
        }

        /// <summary>A saved company with a unique name, on the first company's catalog values and city.</summary>
        public static gen_empresa CrearEmpresa(string prefijo)
        {
            var ec = new global::Controlador.General.EmpresaControlador();
            gen_empresa modelo = ec.listarTodo().First();
            string unico = prefijo + DateTime.Now.Ticks;
            ec.genEmpresa = new gen_empresa
            {
                fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_tipo_personeria = modelo.id_tipo_personeria, id_tipo_contribuyente = modelo.id_tipo_contribuyente,
                id_tipo_identificacion = modelo.id_tipo_identificacion, id_ciudad = modelo.id_ciudad, id_moneda = modelo.id_moneda, id_ambiente_comprobante_electronico = modelo.id_ambiente_comprobante_electronico,
                id_tipo_emision_comprobante_electronico = modelo.id_tipo_emision_comprobante_electronico, id_version_comprobante_electronico = modelo.id_version_comprobante_electronico,
                id_tipo_firma = modelo.id_tipo_firma, numero_identificacion = DateTime.Now.Ticks.ToString().Substring(5) + "001", nombre_comercial = unico, razon_social = unico
            };
            if (!ec.persistir()) throw new InvalidOperationException(ec.mensaje);
            return ec.genEmpresa;
        }
    }
}
