/*
 * Saves one order form through MediatR. Unlike the line item and address handlers, this handler
 * hands mapping in both directions to the injected IOrderDtoMapper. The command becomes an
 * OrderForm and goes as a one-element batch to IOrderService.SaveOrderFormsAsync under its order
 * id. The first saved form is then mapped back to an OrderFormDto.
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
public class OrderFormSaveCommand : BaseOrderCommand, IRequest<OrderFormDto>
{
    public Guid OrderId { get; set; }
    public Guid OrderFormId { get; set; }
    [StringLength(30)]
    public string? Type { get; set; }
    [StringLength(30)]
    public string? Name { get; set; }
    public string? BillingAddressId { get; set; }
    public string? OrderNumber { get; set; }
    public decimal DiscountAmount { get; set; }
    public decimal SubTotal { get; set; }
    public decimal ShippingTotal { get; set; }
    public decimal HandlingTotal { get; set; }
    public decimal TaxTotal { get; set; }
    public decimal Total { get; set; }
    public decimal AuthorizedPaymentTotal { get; set; }
    public decimal CapturedPaymentTotal { get; set; }
    public StatusEnum StatusObj { get; set; }
    public List<MetadataValue>? MetadataObjs { get; set; }
    public List<MetadataValue>? MetadataContentObjs { get; set; }
    public string? MetaContentType { get; set; }
    /// <summary>
    /// Nested line item and payment commands; how they reach the saved form depends on
    /// IOrderDtoMapper.MappingCommandToOrderForm.
    /// </summary>
    public IEnumerable<OrderLineItemSaveCommand> LineItems { get; set; }
    public IEnumerable<OrderPaymentSaveCommand> Payments { get; set; }
}

public class OrderFormSaveCommandHandler : IRequestHandler<OrderFormSaveCommand, OrderFormDto>
{
    private readonly IOrderService _orderService;
    private readonly IOrderDtoMapper _orderDtoMapper;

    public OrderFormSaveCommandHandler(IOrderService orderService, IOrderDtoMapper orderDtoMapper)
    {
        _orderService = orderService;
        _orderDtoMapper = orderDtoMapper;
    }
    public async Task<OrderFormDto> Handle(OrderFormSaveCommand command, CancellationToken cancellationToken)
    {
        var data = await _orderDtoMapper.MappingCommandToOrderForm(command);
        // The order id comes from the mapped form, so the command's OrderId matters only through
        // that mapping.
        var result = await _orderService.SaveOrderFormsAsync(command.ApplicationId, (OrderId)data.OrderId, new []{data},command.Actor);
        // FirstOrDefault yields null for an empty result, and the as cast below gives null for any
        // element that is not an OrderForm.
        var savedForm = result.FirstOrDefault();
        return await _orderDtoMapper.MappingResponseOrderFormToDto(savedForm as OrderForm);
    }
    
}
/// <summary>
/// Rules cover only ApplicationId and Actor.
/// </summary>
public class OrderFormSaveCommandValidator : AbstractValidator<OrderFormSaveCommand>
{
    public OrderFormSaveCommandValidator()
    {
        RuleFor(x => x.ApplicationId).NotNull();
        RuleFor(x => x.Actor).NotNull();
    }
}
