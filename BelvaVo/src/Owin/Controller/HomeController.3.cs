/*
 * Delete, at api/home/delete, takes an id and returns OK with a fixed text; Post and Put accept a
 * body string and have empty bodies.
 */
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.Filters;
using Newtonsoft.Json;

namespace Owin.Controller
{
    [RoutePrefix("api/home")]
    public class HomeController : ApiController
    {


        public void Post([FromBody]string value)
        {
           
        }

       
        public void Put(int id, [FromBody]string value)
        {
          
        }

        [Route("delete")]
        public IHttpActionResult Delete(int id)
        {
            return Ok("deleted");
        }
    }
}
