/*
 * Declares async conversions from save commands to business entities, and from saved entities back
 * to DTOs.
 */
using GALREVAN.BaseOrderService.Business;
using System.Threading.Tasks;

namespace GALREVAN.BaseOrder.Domain;



public interface IOrderDtoMapper
{
    Task<OrderGroup> MappingCommandToOrderGroup(OrderSaveCommand command);
    Task<OrderDto> MappingResponseToDto(OrderGroup orderGroup);
    Task<OrderForm> MappingCommandToOrderForm(OrderFormSaveCommand command);

    Task<OrderFormDto> MappingResponseOrderFormToDto(OrderForm form);

    /// <summary>
    /// The payment save handler calls this before saving, then passes the saved payment to
    /// MappingResponseOrderPaymentToDto.
    /// </summary>
    Task<OrderPayment> MappingCommandToOrderPayment(OrderPaymentSaveCommand command);
    Task<OrderPaymentDto> MappingResponseOrderPaymentToDto(OrderPayment payment);

}
