// Sustituto de la libreria CLUtilitarios: envia el cuerpo como JSON con RestSharp.
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Configuration;

namespace CLUtilitarios.UtilitarioRestFul
{
    public static class RestFulCliente
    {
        /// <summary>
        /// Lanza una excepcion si la llamada falla o el estado no es de exito.
        /// </summary>
        public static TRespuesta PostRestFul<TRespuesta, TBody>(string recurso, RequestRestFul<TBody> request)
        {
            var client = new RestClient(ConfigurationManager.AppSettings[request.BaseUrl]);
            var restRequest = new RestRequest(recurso, Method.POST);
            restRequest.AddParameter("application/json", JsonConvert.SerializeObject(request.Body), ParameterType.RequestBody);
            restRequest.RequestFormat = DataFormat.Json;
            IRestResponse response = client.Execute(restRequest);
            if (!response.IsSuccessful)
            {
                throw new Exception($"{recurso}: {(int)response.StatusCode} {response.ErrorMessage ?? response.StatusDescription}");
            }
            return JsonConvert.DeserializeObject<TRespuesta>(response.Content);
        }
    }
}
