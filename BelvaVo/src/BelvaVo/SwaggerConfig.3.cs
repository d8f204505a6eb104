/*
 * Registers a Swagger document and its default UI on the global Web API configuration, using the
 * same v1 version and title as the OWIN Startup setup.
 */
using System.Reflection;
using System.Web.Http;
using Owin.Controller;
using Swashbuckle.Application;
using Swashbuckle.Swagger;

namespace BelvaVo
{
    public class SwaggerConfig
    {
        public static void Register()
        {

            var assembly = typeof(SwaggerConfig).Assembly;

            GlobalConfiguration.Configuration
                .EnableSwagger(c =>
                {
                    c.SingleApiVersion("v1", "AM Senefitz V 3.0");

                })
                .EnableSwaggerUi(c =>
                {

                });
        }
    }
}
