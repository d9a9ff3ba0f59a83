/*
 * Describes one order form as returned to callers: its order and form ids, monetary totals held as
 * decimal, status, metadata, and the form's line items and payments. OrderFormSaveCommandHandler
 * produces it from a saved OrderForm.
 */
using System.ComponentModel.DataAnnotations;
using GALREVAN.BaseService.Entities.Interfaces;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Metadata;

namespace GALREVAN.BaseOrder.Domain;

public class OrderFormDto: BaseApplicationEntity, IOrderForm
{
    public Guid OrderId { get; set; }
    public Guid OrderFormId { get; set; }
    /// <summary>
    /// StringLength is annotation metadata here, so it limits Type and Name to 30 characters only
    /// where a validator or store reads it.
    /// </summary>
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
    
    
    public IEnumerable<ILineItem> LineItems { get; set; }
    public IEnumerable<IPayment> Payments { get; set; }

}
