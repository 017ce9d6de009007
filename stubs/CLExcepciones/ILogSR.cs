// Sustituto de la libreria CLExcepciones (registro de excepciones), que no se publica: solo lo que
// MSValidaciones llama.
using System;

namespace CLExcepciones.Interface
{
    public interface ILogSR
    {
        void Error(string mensaje, Exception excepcion, string origen);
    }
}
