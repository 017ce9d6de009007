namespace MSEntidades.DTO
{
    /// <summary>
    /// Mensaje que el repositorio asocia a un codigo de retorno.
    /// </summary>
    public class ValidacionDTO
    {
        public string MensajeRetorno { get; set; }
    }
}
