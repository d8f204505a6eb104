/*
 * Test endpoints under api/home: Post and Put accept a string from the body and return no content,
 * and Delete, routed at api/home/delete, takes id from the query string and always answers 200
 * with a fixed message, whatever the id.
 */
using System.Data.SQLite;
using System.Web;
using System.Web.Http;
using SeviceLayer;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer;
using Newtonsoft.Json.Linq;

namespace Owin.Controller
{
    /// <summary>
    /// Just for Test
    /// </summary>
    [RoutePrefix("api/home")]
    public class HomeController : ApiController
    {

        // POST api/<controller>
        public void Post([FromBody] string value)
        {
        }

        // PUT api/<controller>/5
        public void Put(int id, [FromBody] string value)
        {
        }

        // DELETE api/home/delete
        [Route("delete")]
        public IHttpActionResult Delete(int id)
        {
            return Ok("删除成功");
        }
    }
}
