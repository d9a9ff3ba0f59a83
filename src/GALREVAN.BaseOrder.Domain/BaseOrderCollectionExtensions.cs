/*
 * Adds the order DTO mapper to the service collection as a transient service, so each resolution
 * gets a new OrderDtoMapper, and returns the collection for chaining.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.BaseOrder.Domain
{
    public static class BaseOrderCollectionExtensions
    {
        public static IServiceCollection RegisterOrderDomainComponents(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddTransient<IOrderDtoMapper, OrderDtoMapper>();
            return services;
        }
    }
}
