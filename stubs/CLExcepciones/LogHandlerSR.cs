// Sustituto de la libreria CLExcepciones: escribe cada error como una linea en la salida de error.
using CLExcepciones.Interface;
using System;

namespace CLExcepciones.Implementacion
{
    public class LogHandlerSR<T> : ILogSR
    {
        public void Error(string mensaje, Exception excepcion, string origen)
        {
            Console.Error.WriteLine($"{typeof(T).Name} [{origen}] {mensaje}: {excepcion.Message}");
        }
    }
}
