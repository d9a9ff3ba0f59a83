/*
 * Carries an order group outward: header fields, status enum, metadata and label lists, workflow
 * state, and interface-typed addresses and order forms that nest line items and payments.
 * OrderGroup values are mapped into it by member name, through IOrderDtoMapper in
 * OrderSaveCommandHandler and by the AutoMapper configurations built inside the line item and
 * address handlers.
 */
using GALREVAN.BaseService.Entities.Interfaces;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Metadata;

namespace GALREVAN.BaseOrder.Domain;

public class OrderDto: BaseApplicationEntity, IOrderGroup
{
    public Guid Id { get; set; }
    public string? Type { get; set; }
    public string? OrderNumber { get; set; }
    public string? Name { get; set; }
    public string? DisplayName { get; set; }
    public string? BillingCurrency { get; set; }
    public string? CustomerId { get; set; }
    public string? CustomerName { get; set; }
    public string? Description { get; set; }
    public virtual string? AddressId { get; set; }
    public string? SupplierAddressId { get; set; }
    public virtual string? CustomerAddressId { get; set; }
    public GALREVAN.BaseService.Entities.Enums.OrderStatusEnum StatusEnumObj { get; set; }
    public List<MetadataValue>? MetadataObjs { get; set; }
    public List<MetadataValue>? MetadataContentObjs { get; set; }
    public string? MetaContentType { get; set; }
    public List<LabelsObj>? LabelsObjs { get; set; }
    public string? WorkflowState { get; set; }
    public DateTime? CreatedOnDate { get; set; }
    
    /// <summary>
    /// These interface-typed members have no initializer, so they stay null until a mapper or
    /// caller sets them.
    /// </summary>
    public IOrderAddress BillingAddress { get; set; }
    public IOrderAddress SupplierAddress { get; set; }
    public IOrderAddress CustomerAddress { get; set; }
    public IEnumerable<IOrderForm> OrderForms { get; set; }
    public IEnumerable<IOrderAddress> Addresses { get; set; }
}
