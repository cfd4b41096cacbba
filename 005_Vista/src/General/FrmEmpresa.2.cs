using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Vista.General
{
    public partial class FrmEmpresa : Form
    {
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
            this.btnTipoIdentificacion.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoIdentificacion.Tag.ToString()) && a.nemonico.Equals("RUC")).FirstOrDefault();

            this.btnTipoPersoneria.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoPersoneria.Tag.ToString()) && a.nemonico.Equals("NAT")).FirstOrDefault().nombre;
            this.btnTipoPersoneria.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoPersoneria.Tag.ToString()) && a.nemonico.Equals("NAT")).FirstOrDefault();

            this.btnTipoContribuyente.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoContribuyente.Tag.ToString()) && a.nemonico.Equals("NOR")).FirstOrDefault().nombre;
            this.btnTipoContribuyente.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblTipoContribuyente.Tag.ToString()) && a.nemonico.Equals("NOR")).FirstOrDefault();

            this.btnRegimenEmpresarial.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblRegimenEmpresarial.Tag.ToString()) && a.nemonico.Equals("REGGEN")).FirstOrDefault().nombre;
            this.btnRegimenEmpresarial.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblRegimenEmpresarial.Tag.ToString()) && a.nemonico.Equals("REGGEN")).FirstOrDefault();

            this.btnMoneda.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblMoneda.Tag.ToString()) && a.nemonico.Equals("USD")).FirstOrDefault().nombre;
            this.btnMoneda.Tag = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblMoneda.Tag.ToString()) && a.nemonico.Equals("USD")).FirstOrDefault();

            /*SISTEMA DE FACTURACIÓN ELECTRÓNICA*/
            this.btnAmbiente.Text = listaCatalogoGeneral.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(this.lblAmbiente.Tag.ToString()) && a.nemonico.Equals("PRO")).FirstOrDefault().nombre;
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
            this.btnRutaAlmacenamientoComprobantes.Tag = Conexion.RUTA_APLICACION + @"resources\vouchers\authorized";
        }

        /// <summary>
        /// Shared by both storage-folder buttons; the sender identifies which one to update. If the
        /// dialog is cancelled, the button's existing path, Tag and color are left unchanged.
        /// </summary>
        private void btnRutaAlmacenamiento_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            // Passing this makes the form the dialog's owner, so the dialog stays modal to it.
            if (folderBrowserDialog.ShowDialog(this).Equals(DialogResult.OK))
            {
                button.Text = folderBrowserDialog.SelectedPath;
                button.Tag = folderBrowserDialog.SelectedPath;
                button.ForeColor = System.Drawing.Color.Black;
            }
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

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

        private Button btnRutaAlmacenamientoComprobantes;
        private Button btnRutaAlmacenamientoFirma;
    }
}
