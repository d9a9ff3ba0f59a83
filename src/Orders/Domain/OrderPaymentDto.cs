/*
 * Describes one payment on an order form: ids, status, transaction type, method, submitter,
 * customer, amount, provider codes and invoice number. Unlike the other order Dtos, it does not
 * derive from BaseApplicationEntity and declares ApplicationId itself.
 */
using GALREVAN.BaseService.Entities.Enums;
using GALREVAN.BaseService.Entities.Interfaces;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Metadata;
using System.ComponentModel.DataAnnotations;

namespace GALREVAN.BaseOrder.Domain;


public class OrderPaymentDto : IPayment
{
    public Guid OrderId { get; set; }
    public Guid OrderFormId { get; set; }
    public Guid PaymentId { get; set; }
    public string? Description { get; set; }
    public string? BillingAddressId { get; set; }
    public PaymentStatusEnum StatusEnumObj { get; set; }
    public TransactionTypeEnum TransactionTypeObj { get; set; }
    public Guid PaymentMethodId { get; set; }
    [MaxLength(200)]
    public string? PaymentMethodName { get; set; }
    public DateTime SubmittedTime { get; set; }
    public string? SubmittedUserId { get; set; }
    [StringLength(100)]
    public string? CustomerId { get; set; }
    [StringLength(200)]
    public string? CustomerName { get; set; }
    /// <summary>
    /// Amount is float, unlike the decimal totals on OrderFormDto, so comparing it with
    /// AuthorizedPaymentTotal or CapturedPaymentTotal requires a conversion.
    /// </summary>
    public float Amount { get; set; }
    [MaxLength(64)]
    public string? ValidationCode { get; set; }
    [MaxLength(255)]
    public string? AuthorizationCode { get; set; }
    /// <summary>
    /// Kept beside the TransactionTypeObj enum as a separate free-text field, and nothing here
    /// keeps the two in step.
    /// </summary>
    [MaxLength(255)]
    public string? TransactionType { get; set; }
    [MaxLength(255)]
    public string? TransactionId { get; set; }
    [MaxLength(255)]
    public string? ProviderTransactionId { get; set; }
    [MaxLength(512)]
    public string? InvoiceNumber { get; set; }
    public int PaymentType { get; set; }
    public string? MetaContentType { get; set; }
    public List<MetadataValue>? MetadataContentObjs { get; set; }
    public Guid ApplicationId { get; set; }
}
