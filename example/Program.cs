// The desktop client's part: creates the proxy, points it at the app server given as
// {host:port} {path}, logs in, makes each call once, prints each result and disposes the proxy.
namespace Example
{
    using System;
    using AppServerGateway;

    public static class Program
    {
        public static void Main(string[] args)
        {
            using (AppServerProxy proxy = new AppServerProxy())
            {
                object dataOut;
                string error;
                // One box is passed by ref to every AS_ call below, so each call sees what the
                // previous one left in it; the last line prints what AS_Execute wrote back.
                object ownerData = "";
                // This starts as a bare 5. AS_GetRecords sends it as one parameter and hands it
                // back as an empty string, so AS_Execute later receives that empty string.
                object parameters = 5;
                int count;
                proxy.Set_Appserver(args[0], args[1]);
                Console.WriteLine("ProgramLogin: " + proxy.ProgramLogin(new object[] { "usuario", "clave" }, out dataOut, out error) + " " + Show(dataOut) + " " + error);
                Console.WriteLine("Generic: " + proxy.Generic(new object[] { "consulta" }, out dataOut) + " " + Show(dataOut));
                Console.WriteLine("BuscarFechaServidor: " + proxy.BuscarFechaServidor());
                proxy.ActualizarSalidas("NM001");
                Console.WriteLine("ActualizarSalidas: NM001");
                proxy.AsignaEmpresa(new object[] { "EMPRESA1" });
                Console.WriteLine("AsignaEmpresa: EMPRESA1");
                proxy.BuscarPathProgramaArreglo(new object[] { "NM001" }, "/p", "A", "usuario", out dataOut);
                Console.WriteLine("BuscarPathProgramaArreglo: " + Show(dataOut));
                Console.WriteLine("GenerarRMT: " + proxy.GenerarRMT(new object[] { "NM001" }));
                Console.WriteLine("EjecutarSQL: " + proxy.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error) + " " + Show(dataOut) + " " + error);
                Console.WriteLine("AS_ApplyUpdates: " + proxy.AS_ApplyUpdates("empleados", "delta", 0, out count, ref ownerData) + " errores " + count);
                Console.WriteLine("AS_GetRecords: " + proxy.AS_GetRecords("cargos", -1, out count, 0, "select * from cargos", ref parameters, ref ownerData) + " registros " + count);
                Console.WriteLine("AS_DataRequest: " + proxy.AS_DataRequest("cargos", new object[] { "dato" }));
                Console.WriteLine("AS_GetProviderNames: " + proxy.AS_GetProviderNames());
                Console.WriteLine("AS_GetParams: " + proxy.AS_GetParams("cargos", ref ownerData));
                Console.WriteLine("AS_RowRequest: " + proxy.AS_RowRequest("cargos", "fila", 1, ref ownerData));
                proxy.AS_Execute("cargos", "delete from cargos", ref parameters, ref ownerData);
                Console.WriteLine("AS_Execute: " + ownerData);
            }
        }

        /// <summary>
        /// An array prints as a bracketed list, so {"a","b"} gives [a, b]. Anything else goes
        /// through Convert.ToString, so a null out value prints as an empty string.
        /// </summary>
        private static string Show(object value)
        {
            object[] items = value as object[];
            return items == null ? Convert.ToString(value) : "[" + string.Join(", ", items) + "]";
        }
    }
}
