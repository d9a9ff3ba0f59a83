/*
 * Describes one line item of an order form as returned to callers, with ids, customer, item
 * details, prices and status. OrderLineItemSaveCommandHandler fills it from a saved OrderLineItem
 * by member name.
 */
using GALREVAN.BaseService.Entities.Interfaces;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Metadata;
using System.ComponentModel.DataAnnotations;
namespace GALREVAN.BaseOrder.Domain;

public class OrderLineItemDto : BaseApplicationEntity, ILineItem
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
    /// Prices and amounts here are double, while form totals in OrderFormDto are decimal, so
    /// summing these into a form total needs an explicit conversion.
    /// </summary>
    public virtual double PlacedPrice { get; set; }
    public virtual double ListPrice { get; set; }
    public virtual double LineItemDiscountAmount { get; set; }
    public virtual double OrderLevelDiscountAmount { get; set; }
    public virtual double ExtendPrice { get; set; }
    /// <summary>
    /// Starts at 1, not 0; a mapping overwrites it only when the source has a same-named Quantity.
    /// </summary>
    public virtual double Quantity { get; set; } = 1;
    public virtual double SaleTax { get; set; }
    public StatusEnum StatusObj { get; set; }
    public string? MetaContentType { get; set; }
    public List<MetadataValue>? MetadataContentObjs { get; set; }
    #endregion

}
