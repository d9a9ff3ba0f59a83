// Stand-in for the maker's GALREVAN.BaseOrderService.Business package, which no registry serves:
// the order service's entities, ids and IOrderService, with the members that the order domain
// calls and the properties that its maps copy by name between a command and its DTO.
using System.Linq.Expressions;
using AutoMapper;
using GALREVAN.BaseService.Entities.Enums;
using GALREVAN.BaseService.Entities.Interfaces;
using GALREVAN.Framework.ApiUtils.Authentication;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Metadata;

namespace GALREVAN.BaseOrderService.Business.Mapper
{
    public static class MappingExpressionExtensions
    {
        /// <summary>
        /// Leaves the destination member out of the map.
        /// </summary>
        public static IMappingExpression<TSource, TDestination> Ignore<TSource, TDestination, TMember>(
            this IMappingExpression<TSource, TDestination> expression, Expression<Func<TDestination, TMember>> member)
        {
            return expression.ForMember(member, opt => opt.Ignore());
        }
    }
}

namespace GALREVAN.BaseOrderService.Business
{
    public readonly record struct OrderId(Guid Value)
    {
        public static explicit operator OrderId(Guid value) => new(value);
    }

    public readonly record struct OrderFormId(Guid Value)
    {
        public static explicit operator OrderFormId(Guid value) => new(value);
    }

    public interface IOrderService
    {
        Task<IOrderGroup> SaveOrderDetailAsync(Guid applicationId, OrderGroup orderGroup, RequestUser? actor);
        Task<IOrderGroup?> FindAsync(Guid applicationId, OrderId orderId);
        Task<IOrderGroup?> FindAsync(Guid applicationId, string orderNumber);
        Task<IEnumerable<IOrderForm>> SaveOrderFormsAsync(Guid applicationId, OrderId orderId, IEnumerable<OrderForm> forms, RequestUser? actor);
        Task<IEnumerable<IPayment>> SaveOrderPaymentsAsync(Guid applicationId, OrderId orderId, OrderFormId orderFormId, IEnumerable<OrderPayment> payments, RequestUser? actor);
        Task<IEnumerable<ILineItem>> SaveOrderLineItemsAsync(Guid applicationId, OrderId orderId, OrderFormId orderFormId, IEnumerable<OrderLineItem> lineItems, RequestUser? actor);
        Task<IEnumerable<IOrderAddress>> SaveOrderAddressesAsync(Guid applicationId, OrderId orderId, IEnumerable<OrderAddress> addresses, RequestUser? actor);
    }

    public class OrderGroup : IOrderGroup
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string? Type { get; set; }
        public string? OrderNumber { get; set; }
        public string? DisplayName { get; set; }
        public string? Description { get; set; }
        public string? CustomerId { get; set; }
        public string? CustomerName { get; set; }
        public string? CustomerAddressId { get; set; }
        public string? SupplierAddressId { get; set; }
        public string? BillingCurrency { get; set; }
        public OrderStatusEnum StatusEnumObj { get; set; }
        public List<MetadataValue>? MetadataObjs { get; set; }
        public List<MetadataValue>? MetadataContentObjs { get; set; }
        public string? MetaContentType { get; set; }
        public List<LabelsObj>? LabelsObjs { get; set; }
        public string? WorkflowState { get; set; }
        public DateTime? CreatedOnDate { get; set; }
        public List<OrderAddress> AddressEntities { get; set; } = new();
        public IEnumerable<IOrderAddress> Addresses => AddressEntities;
        public List<OrderForm> OrderFormEntities { get; set; } = new();
        public IEnumerable<IOrderForm> OrderForms => OrderFormEntities;

        public OrderForm? GetFirstForm() => OrderFormEntities.FirstOrDefault();
    }

    public class OrderForm : IOrderForm
    {
        public Guid OrderId { get; set; }
        public Guid OrderFormId { get; set; }
        public string? Type { get; set; }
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
        public List<OrderLineItem> LineItemEntities { get; set; } = new();
        public IEnumerable<ILineItem> LineItems => LineItemEntities;
        public List<OrderPayment> PaymentEntities { get; set; } = new();
        public IEnumerable<IPayment> Payments => PaymentEntities;
    }

    public class OrderLineItem : ILineItem
    {
        public Guid OrderId { get; set; }
        public Guid OrderFormId { get; set; }
        public string? CustomerId { get; set; }
        public string? CustomerName { get; set; }
        public Guid LineItemId { get; set; }
        public string? Description { get; set; }
        public string? ItemId { get; set; }
        public string? ItemName { get; set; }
        public string? ItemDescription { get; set; }
        public double Quantity { get; set; }
        public StatusEnum StatusObj { get; set; }
        public string? MetaContentType { get; set; }
        public List<MetadataValue>? MetadataContentObjs { get; set; }
    }

    public class OrderPayment : IPayment
    {
        public Guid ApplicationId { get; set; }
        public Guid OrderId { get; set; }
        public Guid OrderFormId { get; set; }
        public Guid PaymentId { get; set; }
        public string? Description { get; set; }
        public Guid BillingAddressId { get; set; }
        public PaymentStatusEnum StatusEnumObj { get; set; }
        public TransactionTypeEnum TransactionTypeObj { get; set; }
        public Guid PaymentMethodId { get; set; }
        public string? PaymentMethodName { get; set; }
        public string? CustomerId { get; set; }
        public string? CustomerName { get; set; }
        public float Amount { get; set; }
        public string? ValidationCode { get; set; }
        public string? AuthorizationCode { get; set; }
        public string? TransactionType { get; set; }
        public string? TransactionId { get; set; }
        public string? ProviderTransactionId { get; set; }
        public string? InvoiceNumber { get; set; }
        public int PaymentType { get; set; }
        public string? MetaContentType { get; set; }
        public List<MetadataValue>? MetadataContentObjs { get; set; }
    }

    public class OrderAddress : IOrderAddress
    {
        public Guid OrderId { get; set; }
        public Guid OrderAddressId { get; set; }
        public string? Name { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? Line1 { get; set; }
        public string? Line2 { get; set; }
        public string? Email { get; set; }
        public string? Organization { get; set; }
        public Guid? CountryId { get; set; }
        public string? CountryCode { get; set; }
        public string? CountryName { get; set; }
        public Guid? StateId { get; set; }
        public string? Province { get; set; }
        public string? ProvinceName { get; set; }
        public string? District { get; set; }
        public string? DistrictName { get; set; }
        public string? Ward { get; set; }
        public string? WardName { get; set; }
        public string? Street { get; set; }
    }
}
