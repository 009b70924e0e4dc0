// Stand-in for the AutofacSerilogIntegration package, which is not served: it registers Serilog's
// logger in an Autofac container so that components can take an ILogger.
using Autofac;
using Serilog;

namespace AutofacSerilogIntegration
{
    public static class ContainerBuilderExtensions
    {
        public static void RegisterLogger(this ContainerBuilder builder)
        {
            builder.Register(context => Log.Logger).As<ILogger>().ExternallyOwned();
        }
    }
}
