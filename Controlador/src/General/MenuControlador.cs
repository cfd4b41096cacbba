/*
 * Lists menu entries whose nivel is above 0, sorted by orden and then by izquierda, using a
 * context owned by each instance.
 */
using Modelo;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.General
{
    public class MenuControlador
    {
        INIT dbContext = new INIT();

        public MenuControlador()
        {
        }

        public List<gen_menu> listarTodo()
        {
            return dbContext.gen_menu.Where(a => a.nivel > 0).OrderBy(b => b.orden).ThenBy(c => c.izquierda).ToList();
        }
    }
}
