/*
 * Turns on Swagger document generation and the Swagger UI for the global Web API configuration,
 * describing one API version, v1, with a display title.
 */
using System.Web;
using System.Web.Http;
using Swashbuckle.Application;

namespace BelvaVo
{
    public class SwaggerConfig
    {
        public static void Register()
        {
            var thisAssembly = typeof(SwaggerConfig).Assembly;

            GlobalConfiguration.Configuration
                .EnableSwagger(c =>
                {
                    c.SingleApiVersion("v1", "Test5 HostAdapter");
                })
                .EnableSwaggerUi(c =>
                {
                });
        }
    }
}
