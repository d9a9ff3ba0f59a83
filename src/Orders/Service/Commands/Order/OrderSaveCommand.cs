/*
 * Saves a whole order group through MediatR. The handler maps the command with IOrderDtoMapper and
 * saves it with IOrderService.SaveOrderDetailAsync. It then reloads the order by the returned id
 * with FindAsync and maps that reloaded group to an OrderDto, so the caller receives the stored
 * state rather than the save call's return value. The command can nest address and form commands,
 * which in turn nest line items and payments.
 */
using GALREVAN.Framework.Entities;
using GALREVAN.BaseService.Entities.Enums;
using GALREVAN.BaseService.Entities.Interfaces;
using GALREVAN.Framework.Entities.Metadata;
using MediatR;
using System.ComponentModel.DataAnnotations;
using System.Numerics;
using AutoMapper;
using FluentValidation;
using GALREVAN.Framework.ApiUtils.Authentication;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using GALREVAN.BaseOrderService.Business;


namespace GALREVAN.BaseOrder.Domain;
/// <summary>
/// The save command.
/// </summary>
public class OrderSaveCommand : BaseOrderCommand, IRequest<OrderDto>
{
    public Guid Id { get; set; }
    [StringLength(255)]
    public string? Name { get; set; }
    [StringLength(30)]
    public string? Type { get; set; }
    [StringLength(20)]
    public string? OrderNumber { get; set; }
    [StringLength(100)]
    public string? DisplayName { get; set; }
    
    public string? Description { get; set; }
    [StringLength(100)]
    public string? CustomerId { get; set; }
    [StringLength(200)]
    public string? CustomerName { get; set; }
    /// <summary>
    /// AddressId is a Guid here but a nullable string on OrderDto.
    /// </summary>
    public Guid AddressId { get; set; }
    public virtual string? SupplierAddressId { get; set; }
    [StringLength(10)]
    public string? BillingCurrency { get; set; }
    public OrderStatusEnum StatusEnumObj { get; set; }
    public List<MetadataValue>? MetadataObjs { get; set; }
    public List<MetadataValue>? MetadataContentObjs { get; set; }
    public string? MetaContentType { get; set; }
    public List<LabelsObj>? LabelsObjs { get; set; }
    [StringLength(30)]
    public string? WorkflowState { get; set; }
    public DateTime? CreatedOnDate { get; set; }
    public IEnumerable<OrderAddressSaveCommand> Addresses { get; set; }

    public IEnumerable<OrderFormSaveCommand> OrderForms { get; set; }
}

public class OrderSaveCommandHandler : IRequestHandler<OrderSaveCommand, OrderDto>
{
    private readonly IOrderService _orderService;
    private readonly IOrderDtoMapper _orderDtoMapper;

    public OrderSaveCommandHandler(IOrderService orderService, IOrderDtoMapper orderDtoMapper)
    {
        _orderService = orderService;
        _orderDtoMapper = orderDtoMapper;
    }
    public async Task<OrderDto> Handle(OrderSaveCommand command, CancellationToken cancellationToken)
    {
        var newOrderGroup = await _orderDtoMapper.MappingCommandToOrderGroup(command);
        var orderGroup = await _orderService.SaveOrderDetailAsync(command.ApplicationId, newOrderGroup, command.Actor);
        // The id is taken from the saved group rather than from command.Id, so the reload uses
        // whatever id the save returned.
        var orderId = (OrderId)orderGroup.Id;
        // This is a second round trip. Its result is cast with as below, so a value that is not an
        // OrderGroup reaches the mapper as null.
        var response = await _orderService.FindAsync(command.ApplicationId, orderId);
        // Mapping response to Dto
        return await _orderDtoMapper.MappingResponseToDto(response as OrderGroup);
    }
}

/// <summary>
/// Rules cover only ApplicationId and Actor, and nested addresses and forms are not validated here.
/// </summary>
public class OrderSaveCommandValidator : AbstractValidator<OrderSaveCommand>
{
    public OrderSaveCommandValidator()
    {
        RuleFor(x => x.ApplicationId).NotNull();
        RuleFor(x => x.Actor).NotNull();
    }
}
