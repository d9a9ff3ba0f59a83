/*
 * Fetches one order of an application by number or by id and returns it as an OrderDto through a
 * MediatR query and handler. A non-blank OrderNumber takes priority over OrderId.
 */
using System.Threading;
using System.Threading.Tasks;
using GALREVAN.Framework.ApiUtils.Authentication;

using GALREVAN.BaseOrderService.Business;
using GALREVAN.BaseService.Entities.Interfaces;
using MediatR;

namespace GALREVAN.BaseOrder.Domain.Queries;



public class GetOrderQuery : BaseOrderCommand, IRequest<OrderDto>
{
    public System.Guid OrderId { get; set; }
    public string OrderNumber { get; set; }
}


public class GetOrderQueryHandler : IRequestHandler<GetOrderQuery, OrderDto>
{
    private readonly IOrderService _orderService;
    private readonly IOrderDtoMapper _orderDtoMapper;

    public GetOrderQueryHandler(IOrderService orderService,
                                IOrderDtoMapper orderDtoMapper)
    {
        _orderService = orderService;
        _orderDtoMapper = orderDtoMapper;
    }


    public async Task<OrderDto> Handle(GetOrderQuery command, CancellationToken cancellationToken)
    {
        IOrderGroup? order;
        // OrderId is used only when OrderNumber is null, empty or whitespace. For example,
        // OrderNumber " " with OrderId set searches by id.
        if (!string.IsNullOrWhiteSpace(command.OrderNumber))
        {
            order = await _orderService.FindAsync(command.ApplicationId, command.OrderNumber);
        }
        else
        {
            order = await _orderService.FindAsync(command.ApplicationId, (OrderId)command.OrderId);
        }

        // A lookup result that is null or not an OrderGroup reaches the mapper as null.
        return await _orderDtoMapper.MappingResponseToDto((order as OrderGroup)!);
    }

}
