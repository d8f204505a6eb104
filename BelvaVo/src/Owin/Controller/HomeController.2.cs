/*
 * Web API controller under the api/home prefix. Post and Put accept a body string and do nothing,
 * and Delete returns an empty string.
 */
using System.Web;
using System.Web.Http;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;

namespace Owin.Controller
{
    [RoutePrefix("api/home")]
    public class HomeController : ApiController
    {
        public void Post([FromBody] string value)
        {
        }

        public void Put(int id, [FromBody] string value)
        {
        }

        /// <summary>
        /// The route is api/home/delete, and id, a simple int, is bound from the query string.
        /// </summary>
        [Route("delete")]
        public IHttpActionResult Delete(int id)
        {
            return Ok<string>("");
        }

    }
}
