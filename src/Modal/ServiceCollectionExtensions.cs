/*
 * Registers ModalService as the scoped IModalService, so all components within one
 * dependency-injection scope share a single instance.
 */
using velmeTia.Modal.Services;
using Microsoft.Extensions.DependencyInjection;

namespace velmeTia.Modal
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddDalrorixModal(this IServiceCollection services)
        {
            return services.AddScoped<IModalService, ModalService>();
        }
    }
}
