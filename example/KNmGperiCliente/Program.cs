// Hace lo que hace un programa VB6: crea KNmGperi, ingresa, pide la fecha del servidor y ejecuta un SQL.
// Uso: KNmGperiCliente servidor puerto usuario sql
using System;
using KNmGperiBD;

namespace KNmGperiCliente
{
    class Program
    {
        static void Main(string[] args)
        {
            var gperi = new KNmGperi();
            // Needs four arguments (server, port, user and SQL); with fewer, an
            // IndexOutOfRangeException is thrown.
            gperi.Set_Appserver(args[0], args[1]);

            int resultado = gperi.ProgramLogin(new object[] { args[2] }, out object salida, out string error);
            Console.WriteLine("ProgramLogin: " + resultado + " " + Texto(salida) + " " + error);

            // A nonzero result means the login failed, so the date and SQL calls are skipped.
            if (resultado == 0)
            {
                Console.WriteLine("BuscarFechaServidor: " + gperi.BuscarFechaServidor());
                gperi.EjecutarSQL(new object[] { args[3] }, out object datos, out error);
                Console.WriteLine("EjecutarSQL: " + Texto(datos) + " " + error);
            }

            gperi.Dispose();
        }

        static string Texto(object valor)
        {
            // Arrays print as {a, b}; null prints as an empty string.
            return valor is object[] arreglo ? "{" + string.Join(", ", arreglo) + "}" : Convert.ToString(valor);
        }
    }
}
