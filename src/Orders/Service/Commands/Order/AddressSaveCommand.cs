/*
 * Saves one order address through MediatR. The handler maps the command to an OrderAddress with an
 * AutoMapper configuration built on each call. It passes that address as a one-element batch to
 * IOrderService.SaveOrderAddressesAsync, keyed by application and order, and maps the first
 * returned address to an OrderAddressDto. OrderAddressSaveCommandValidator supplies
 * FluentValidation rules for the request.
 */
using System.ComponentModel.DataAnnotations;
using AutoMapper;
using FluentValidation;
using MediatR;
using GALREVAN.BaseOrderService.Business;

namespace GALREVAN.BaseOrder.Domain;
/// <summary>
/// The save command.
/// </summary>
public class OrderAddressSaveCommand : BaseOrderCommand, IRequest<OrderAddressDto>
{
    public virtual Guid OrderId { get; set; }
    public virtual Guid OrderAddressId { get; set; }
    public string? Name { get; set; }
    [StringLength(50)]
    public string FirstName { get; set; }
    [StringLength(50)]
    public string LastName { get; set; }
    [StringLength(200)]
    public string? Line1 { get; set; }
    [StringLength(200)]
    public string? Line2 { get; set; }
    [StringLength(100)]
    public string? Email { get; set; }
    [StringLength(100)]
    public string? Organization { get; set; }
    /// <summary>
    /// Country and state arrive both as optional Guid ids and as codes or names, and this command
    /// does not tie them together.
    /// </summary>
    public Guid? CountryId { get; set; }
    [StringLength(5)]
    public string? CountryCode { get; set; }
    [StringLength(100)]
    public string? CountryName { get; set; }
    public Guid? StateId { get; set; }
    [StringLength(50)]
    public string? Province { get; set; }
    [StringLength(50)]
    public string? ProvinceName { get; set; }
    [StringLength(50)]
    public string? District { get; set; }
    [StringLength(100)]
    public string? DistrictName { get; set; }
    [StringLength(50)]
    public string? Ward { get; set; }
    [StringLength(100)]
    public string? WardName { get; set; }
    [StringLength(200)]
    public string? Street { get; set; }
}

public class OrderAddressSaveCommandHandler : IRequestHandler<OrderAddressSaveCommand, OrderAddressDto>
{
    private readonly IOrderService _baseOrderService;

    public OrderAddressSaveCommandHandler(IOrderService baseOrderService)
    {
        _baseOrderService = baseOrderService;
    }
    public async Task<OrderAddressDto> Handle(OrderAddressSaveCommand command, CancellationToken cancellationToken)
    {
        var mapper = Mapper();
        var address = mapper.Map<OrderAddress>(command);
        // Only the order id is passed, with no form id as in the line item save, and the id is
        // taken from the mapped entity.
        var response = await _baseOrderService.SaveOrderAddressesAsync(command.ApplicationId, (OrderId)address.OrderId,
                                                                       new[] { address }, command.Actor);
        // A missing first element, or one that is not an OrderAddress, is mapped from null.
        return mapper.Map<OrderAddressDto>(response.FirstOrDefault() as OrderAddress);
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
    private IMapper Mapper()
    {
        // A fresh configuration is built on each call. By-name mapping with MemberList.None leaves
        // any OrderAddress member that has no matching command property at its default.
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
            cfg.CreateMap<OrderAddressSaveCommand, OrderAddress>(MemberList.None);
            cfg.CreateMap<OrderAddress, OrderAddressDto>(MemberList.None);
        }).CreateMapper();
    }
}
/// <summary>
/// Checks only ApplicationId and Actor, so the address fields and their lengths are not covered by
/// these rules.
/// </summary>
public class OrderAddressSaveCommandValidator : AbstractValidator<OrderAddressSaveCommand>
{
    public OrderAddressSaveCommandValidator()
    {
        RuleFor(x => x.ApplicationId).NotNull();
        RuleFor(x => x.Actor).NotNull();
    }
}
