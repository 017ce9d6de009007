// Sustituto de la libreria CLUtilitarios (cliente REST), que no se publica: solo lo que
// MSValidaciones llama.
namespace CLUtilitarios.UtilitarioRestFul
{
    public class RequestRestFul<T>
    {
        /// <summary>
        /// Clave de appSettings cuyo valor es la direccion base del servicio.
        /// </summary>
        public string BaseUrl { get; set; }

        public T Body { get; set; }

        public string Token { get; set; }
    }
}
