/*
 * Registers Swagger and its UI on GlobalConfiguration through a WebActivatorEx pre-start hook that
 * calls Register. This configuration is separate from the one Startup builds for the OWIN
 * pipeline.
 */
using System.Web.Http;
using WebActivatorEx;
using BelvaVo;
using Swashbuckle.Application;

[assembly: PreApplicationStartMethod(typeof(BelvaVo.SwaggerConfig), "Register")]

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
                            c.SingleApiVersion("v1", "A title for your API");
                        })
                        .EnableSwaggerUi(c =>
                        {
                        });
        }
    }
}
