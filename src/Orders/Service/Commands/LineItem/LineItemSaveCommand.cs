/*
 * Saves one order line item through MediatR. The handler maps the command to an OrderLineItem with
 * an AutoMapper configuration it builds itself. It sends that item as a one-element batch to
 * IOrderService.SaveOrderLineItemsAsync, together with the command's application, order, form and
 * actor. It then maps the first returned item to an OrderLineItemDto.
 */
using System.ComponentModel.DataAnnotations;
using AutoMapper;
using FluentValidation;
using MediatR;
using GALREVAN.BaseOrderService.Business;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Metadata;

namespace GALREVAN.BaseOrder.Domain;
/// <summary>
/// The save command.
/// </summary>
public class OrderLineItemSaveCommand : BaseOrderCommand, IRequest<OrderLineItemDto>
{
    public Guid OrderId { get; set; }
    public Guid OrderFormId { get; set; }
    [StringLength(100)]
    public string? CustomerId { get; set; }
    [StringLength(200)]
    public string? CustomerName { get; set; }

    #region Implementation of IPhysicalProduct

    public Guid LineItemId { get; set; }
    public string? Description { get; set; }
    [MaxLength(50)]
    public string? ItemId { get; set; }
    [MaxLength(255)]
    public string? ItemName { get; set; }
    [MaxLength(500)]
    public string? ItemDescription { get; set; }
    /// <summary>
    /// No default here, so an omitted quantity arrives as 0, whereas a new OrderLineItemDto starts
    /// at 1.
    /// </summary>
    public double Quantity { get; set; }
    public StatusEnum StatusObj { get; set; }
    public string? MetaContentType { get; set; }
    public List<MetadataValue>? MetadataContentObjs { get; set; }
    #endregion
}

/// <summary>
/// Holds no state apart from the injected service, and every mapper it uses is built within the
/// call.
/// </summary>
public class OrderLineItemSaveCommandHandler : IRequestHandler<OrderLineItemSaveCommand, OrderLineItemDto>
{
    private readonly IOrderService _baseOrderService;

    public OrderLineItemSaveCommandHandler(IOrderService baseOrderService)
    {
        _baseOrderService = baseOrderService;
    }
    public async Task<OrderLineItemDto> Handle(OrderLineItemSaveCommand command, CancellationToken cancellationToken)
    {
        var mapper = Mapper();
        // The command has no price fields, so nothing in this handler sets prices on the entity.
        var lineItem = mapper.Map<OrderLineItem>(command);
        // The ids are read back from the mapped entity and converted explicitly to OrderId and
        // OrderFormId.
        var response = await _baseOrderService.SaveOrderLineItemsAsync(command.ApplicationId, (OrderId)lineItem.OrderId,
                                                                       (OrderFormId)lineItem.OrderFormId, new[] { lineItem }, command.Actor);
        // An empty result, or a first element that is not an OrderLineItem, reaches the mapper as
        // null.
        return mapper.Map<OrderLineItemDto>(response.FirstOrDefault() as OrderLineItem);
    }
    
    /// <summary>
    /// Mapping from SaveCommand to entity OrderGroup
    /// </summary>
    private async Task<OrderGroup> MappingCommandToOrderGroup(OrderSaveCommand command)
    {
        var mapper = Mapper();
        await Task.Delay(0);
        return mapper.Map<OrderGroup>(command);
    }

    private async Task<OrderDto> MappingResponseToDto(OrderGroup orderGroup)
    {
        var mapper = Mapper();
        await Task.Delay(0);
        return mapper.Map<OrderDto>(orderGroup);
    }
    /// <summary>
    /// Builds a new configuration on every call. MemberList.None requires no member list to be
    /// matched, so properties without a same-named counterpart just keep their defaults.
    /// </summary>
    private IMapper Mapper()
    {
        return new MapperConfiguration(cfg =>
        {
            // Allow Source/destination with null value
            cfg.AllowNullCollections = true;
            cfg.AllowNullDestinationValues = true;
            // Map Response -> Dto
            cfg.CreateMap<OrderGroup, OrderDto>(MemberList.None);
            // Map Command -> Response
            cfg.CreateMap<OrderSaveCommand, OrderGroup>(MemberList.None);
            // Map Command -> Entity -> Dto
            cfg.CreateMap<OrderLineItemSaveCommand, OrderLineItem>(MemberList.None);
            cfg.CreateMap<OrderLineItem, OrderLineItemDto>(MemberList.None);
        }).CreateMapper();
    }
}
