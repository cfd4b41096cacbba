/*
 * Tests item persistence against the shared database. The tests create, edit and search items,
 * attach images and prices per price type, soft-delete each kind of row, and try a save with
 * broken references. Every test starts from the collection's BaseDatos fixture and
 * Datos.prepararEmpresa, and builds its own item with a unique code so that tests don't match each
 * other's rows. Reads use a fresh controller, so each check is a separate lookup made after the
 * save.
 */
using System;
using System.Linq;
using Controlador.Negocio;
using Modelo;
using Xunit;

namespace Tests.Negocio
{
    /// <summary>Items of a company, their images and their prices per price type.</summary>
    [Collection("BaseDatos")]
    public class ItemTests
    {
        /// <summary>
        /// xUnit builds this class for each test with the collection's shared BaseDatos; the assert
        /// stops every test when the database was not created, and prepararEmpresa provides the
        /// business catalogs that crearItem needs.
        /// </summary>
        public ItemTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
            Datos.prepararEmpresa();
        }

        [Fact]
        public void item_nuevo_editado_buscado_y_verificado()
        {
            string codigo = "IT" + Datos.unico();
            var item = Datos.crearItem(codigo, "Tornillo De Acero " + codigo);
            // A non-zero id shows the save filled in the generated key.
            Assert.NotEqual(0, item.id_item);

            var controlador = new ItemControlador();
            // The edit goes to the entity that obtenerPorId returned, and persistir on the same
            // controller saves it; a second controller then reads the new name back.
            controlador.obtenerPorId(item.id_item).nombre = "TORNILLO EDITADO " + codigo;
            Assert.True(controlador.persistir(), controlador.mensaje);
            Assert.Equal("TORNILLO EDITADO " + codigo, new ItemControlador().obtenerPorId(item.id_item).nombre);

            var buscar = new ItemControlador();
            // LIKE ignores case, on the code or the name.
            Assert.Equal(item.id_item, buscar.listarPorIdEmpresaPorFiltro(Datos.ID_EMPRESA, "tornillo editado " + codigo).Single().id_item);
            Assert.Equal(item.id_item, buscar.listarPorIdEmpresaPorFiltro(Datos.ID_EMPRESA, codigo.ToLower()).Single().id_item);
            // A null filter lists the whole company, so the item is one of the rows rather than
            // the only one.
            Assert.Contains(buscar.listarPorIdEmpresaPorFiltro(Datos.ID_EMPRESA, null), a => a.id_item == item.id_item);
            // Another company id (here 1001) finds nothing, even with the exact code.
            Assert.Empty(buscar.listarPorIdEmpresaPorFiltro(Datos.ID_EMPRESA + 1000, codigo));
            // The code check is per company and on the exact code, so a trailing X no longer
            // matches.
            Assert.True(buscar.verificarPorCodigoPorIdEmpresaPorCodigo(Datos.ID_EMPRESA, codigo));
            Assert.False(buscar.verificarPorCodigoPorIdEmpresaPorCodigo(Datos.ID_EMPRESA + 1000, codigo));
            Assert.False(buscar.verificarPorCodigoPorIdEmpresaPorCodigo(Datos.ID_EMPRESA, codigo + "X"));
        }

        [Fact]
        public void item_imagen_guardada_y_listada()
        {
            var item = Datos.crearItem("IM" + Datos.unico(), "ITEM CON IMAGEN");
            var imagen = new ItemImagenControlador();
            imagen.invItemImagen = new inv_item_imagen { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_item = item.id_item, ruta = "C:\\imagenes\\item.png" };
            Assert.True(imagen.persistir(), imagen.mensaje);
            // Reads the image back by its new id and through its item, which has only this one
            // image.
            Assert.Equal("C:\\imagenes\\item.png", new ItemImagenControlador().obtenerPorId(imagen.invItemImagen.id_item_imagen).ruta);
            Assert.Equal(imagen.invItemImagen.id_item_imagen, new ItemImagenControlador().listarPorIdItem(item.id_item).Single().id_item_imagen);
        }

        [Fact]
        public void item_tipo_precio_guardado_y_listado()
        {
            var item = Datos.crearItem("PR" + Datos.unico(), "ITEM CON PRECIO");
            var pvp = Datos.catalogoNegocio("TIPPRC", "PVP");
            var precio = new ItemTipoPrecioControlador();
            precio.invItemTipoPrecio = new inv_item_tipo_precio { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_item = item.id_item, id_tipo_precio = pvp.id_catalogo_negocio, precio_unitario = 12.5m };
            Assert.True(precio.persistir(), precio.mensaje);
            long id = precio.invItemTipoPrecio.id_item_tipo_precio;
            // obtenerPorId takes an int, so the long key is narrowed.
            Assert.Equal(12.5m, new ItemTipoPrecioControlador().obtenerPorId((int)id).precio_unitario);
            Assert.Equal(id, new ItemTipoPrecioControlador().obtenerPorIdItemPorIdTipoPrecio(item.id_item, pvp.id_catalogo_negocio).id_item_tipo_precio);

            var listar = new ItemTipoPrecioControlador();
            // With 0 as the price type, the item's only saved price comes back, so Single returns
            // it.
            var lista = listar.listarPorIdItemPorIdTipoPrecio(item.id_item, 0).Single();
            // Shows the listing's row shape: ID, item, the item name as PRODUCTO, price type id
            // and name, and price.
            Assert.Equal(new object[] { id, item.id_item, "ITEM CON PRECIO", pvp.id_catalogo_negocio, pvp.nombre, 12.5m }, new object[] { lista.ID, lista.id_item, lista.PRODUCTO, lista.id_tipo_precio, lista.TIPO_PRECIO, lista.PRECIO_UNITARIO });
            // Both ids 0: a blank row per price type; item 0 with a price type: nothing.
            var plantilla = listar.listarPorIdItemPorIdTipoPrecio(0, 0);
            Assert.Contains(plantilla, a => a.id_tipo_precio == pvp.id_catalogo_negocio && a.ID == 0 && a.PRECIO_UNITARIO == 0 && a.TIPO_PRECIO == pvp.nombre);
            Assert.Empty(listar.listarPorIdItemPorIdTipoPrecio(0, pvp.id_catalogo_negocio));
        }

        [Fact]
        public void item_imagen_y_precio_borrados_no_se_leen()
        {
            string codigo = "BO" + Datos.unico();
            var item = Datos.crearItem(codigo, "ITEM BORRADO " + codigo);
            var imagen = new ItemImagenControlador();
            // A row saved with borrado already true is stored but hidden, so obtenerPorId gives
            // null and the item's list is empty.
            imagen.invItemImagen = new inv_item_imagen { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_item = item.id_item, ruta = "borrada.png", borrado = true };
            Assert.True(imagen.persistir(), imagen.mensaje);
            Assert.Null(new ItemImagenControlador().obtenerPorId(imagen.invItemImagen.id_item_imagen));
            Assert.Empty(new ItemImagenControlador().listarPorIdItem(item.id_item));

            var precio = new ItemTipoPrecioControlador();
            precio.invItemTipoPrecio = new inv_item_tipo_precio { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_item = item.id_item, id_tipo_precio = Datos.catalogoNegocio("TIPPRC", "PVP").id_catalogo_negocio, precio_unitario = 1m, borrado = true };
            Assert.True(precio.persistir(), precio.mensaje);
            Assert.Null(new ItemTipoPrecioControlador().obtenerPorId((int)precio.invItemTipoPrecio.id_item_tipo_precio));
            Assert.Empty(new ItemTipoPrecioControlador().listarPorIdItemPorIdTipoPrecio(item.id_item, 0));

            var controlador = new ItemControlador();
            // The item itself is soft-deleted the same way, through the tracked entity and
            // persistir.
            controlador.obtenerPorId(item.id_item).borrado = true;
            Assert.True(controlador.persistir(), controlador.mensaje);
            Assert.Null(new ItemControlador().obtenerPorId(item.id_item));
            Assert.Empty(new ItemControlador().listarPorIdEmpresaPorFiltro(Datos.ID_EMPRESA, codigo));
            // A deleted item frees its code.
            Assert.False(new ItemControlador().verificarPorCodigoPorIdEmpresaPorCodigo(Datos.ID_EMPRESA, codigo));
        }

        [Fact]
        public void guardar_con_referencias_inexistentes_informa_el_error()
        {
            var item = new ItemControlador();
            // -1 points at no catalog, company or item, so every save fails; persistir returns
            // false and fills mensaje instead of throwing.
            item.invItem = new inv_item { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_empresa = Datos.ID_EMPRESA, id_marca = -1, id_medida_ingreso = -1, id_medida_egreso = -1, id_tipo_inventario = -1, id_tipo_producto = -1, codigo = "MAL" };
            Assert.False(item.persistir());
            Assert.False(string.IsNullOrEmpty(item.mensaje));
            var imagen = new ItemImagenControlador();
            imagen.invItemImagen = new inv_item_imagen { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_item = -1 };
            Assert.False(imagen.persistir());
            Assert.False(string.IsNullOrEmpty(imagen.mensaje));
            var precio = new ItemTipoPrecioControlador();
            precio.invItemTipoPrecio = new inv_item_tipo_precio { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_item = -1, id_tipo_precio = -1 };
            Assert.False(precio.persistir());
            Assert.False(string.IsNullOrEmpty(precio.mensaje));
        }
    }
}
