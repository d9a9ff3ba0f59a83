using GALREVAN.BaseOrderService.Business;
using System.ComponentModel.DataAnnotations;
using GALREVAN.Framework.ApiUtils.Authentication;
using FluentValidation;
using MediatR;
using GALREVAN.BaseService.Entities.Enums;
using System.Collections.Generic;
using GALREVAN.Framework.Entities.Metadata;

namespace GALREVAN.BaseOrder.Domain;


/// <summary>
/// Request to save a single payment against an order form. Its validator checks only ApplicationId
/// and Actor. The length attributes below are data annotations, which FluentValidation does not
/// apply by itself.
/// </summary>
public class OrderPaymentSaveCommand : BaseOrderCommand, IRequest<OrderPaymentDto>
{
    /// <summary>
    /// OrderId
    /// </summary>
    public System.Guid OrderId { get; set; }
    /// <summary>
    /// OrderFormId
    /// </summary>
    public System.Guid OrderFormId { get; set; }
    /// <summary>
    /// PaymentId
    /// </summary>
    public System.Guid PaymentId { get; set; }

    /// <summary>
    /// Description of the Order Payment
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// BillingAddressId
    /// </summary>
    public System.Guid BillingAddressId { get; set; }

    /// <summary>
    /// PaymentStatus
    /// </summary>
    public PaymentStatusEnum StatusEnumObj { get; set; }

    /// <summary>
    /// TransactionType
    /// </summary>
    public TransactionTypeEnum TransactionTypeObj { get; set; }

    /// <summary>
    /// PaymentMethodId
    /// </summary>
    public System.Guid PaymentMethodId { get; set; }

    /// <summary>
    /// PaymentMethodName
    /// </summary>
    [MaxLength(200)]
    public string PaymentMethodName { get; set; }

    /// <summary>
    /// CustomerId
    /// </summary>
    [StringLength(100)]
    public string CustomerId { get; set; }

    /// <summary>
    /// CustomerName
    /// </summary>
    [StringLength(200)]
    public string CustomerName { get; set; }

    /// <summary>
    /// Amount
    /// </summary>
    public float Amount { get; set; }

    /// <summary>
    /// ValidationCode
    /// </summary>
    [MaxLength(64)]
    public string ValidationCode { get; set; }

    /// <summary>
    /// AuthorizationCode
    /// </summary>
    [MaxLength(255)]
    public string AuthorizationCode { get; set; }

    /// <summary>
    /// TransactionType
    /// </summary>
    [MaxLength(255)]
    public string TransactionType { get; set; }

    /// <summary>
    /// TransactionId
    /// </summary>
    [MaxLength(255)]
    public string TransactionId { get; set; }


    /// <summary>
    /// Unique transaction identifier from the Payment Service Provider (PSP).
    /// Used to track and validate transactions with specific PSPs.
    /// </summary>
    [MaxLength(255)]
    public string ProviderTransactionId { get; set; }


    /// <summary>
    /// InvoiceNumber
    /// </summary>
    [MaxLength(512)]
    public string InvoiceNumber { get; set; }

    /// <summary>
    /// PaymentType
    /// </summary>
    public int PaymentType { get; set; }

    /// <summary>
    /// MetaContentType
    /// </summary>
    public string MetaContentType { get; set; }

    /// <summary>
    /// MetadataContent
    /// </summary>
    public List<MetadataValue> MetadataContentObjs { get; set; }

}



/// <summary>
/// Saves one payment. Mapping, persistence and mapping back are each delegated, so this class holds
/// no payment rules of its own.
/// </summary>
public class OrderPaymentSaveCommandHandler : IRequestHandler<OrderPaymentSaveCommand, OrderPaymentDto>
{
    private readonly IOrderService _orderService;
    private readonly IOrderDtoMapper _orderDtoMapper;


    public OrderPaymentSaveCommandHandler(IOrderService orderService,
                                          IOrderDtoMapper orderDtoMapper)
    {
        _orderService = orderService;
        _orderDtoMapper = orderDtoMapper;
    }


    /// <summary>
    /// The order and form ids passed to the service are read from the mapped payment, not from the
    /// command. The mapper therefore decides which order and form the payment is saved under. The
    /// payment is sent as a one-element batch, and only the first returned item is mapped back. If
    /// the response is empty, or its first item is not an OrderPayment, null reaches the mapper,
    /// because the ! operator only silences the compiler.
    /// </summary>
    public async Task<OrderPaymentDto> Handle(OrderPaymentSaveCommand command, CancellationToken cancellationToken)
    {
        // Create and Assign Object by Command / Args
        OrderPayment orderPayment = await _orderDtoMapper.MappingCommandToOrderPayment(command);

        // Perform Process
        var response = await _orderService.SaveOrderPaymentsAsync(command.ApplicationId, (OrderId)orderPayment.OrderId,
                                                                   (OrderFormId)orderPayment.OrderFormId, new OrderPayment[] { orderPayment }, command.Actor);

        // Retrieve OrderPayment From Create Result
        var orderPaymentCreated = (response.FirstOrDefault() as OrderPayment)!;

        // Mapping Result
        return await _orderDtoMapper.MappingResponseOrderPaymentToDto(orderPaymentCreated);
    }
}
