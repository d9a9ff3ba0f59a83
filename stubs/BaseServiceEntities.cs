// Stand-in for the maker's GALREVAN.BaseService.Entities package, which no registry serves:
// only the types and members that the order domain calls.
namespace GALREVAN.BaseService.Entities.Interfaces
{
    public interface IOrderGroup
    {
        Guid Id { get; }
    }

    public interface IOrderForm
    {
    }

    public interface IOrderAddress
    {
        Guid OrderAddressId { get; }
        string? Name { get; }
    }

    public interface ILineItem
    {
    }

    public interface IPayment
    {
    }
}

namespace GALREVAN.BaseService.Entities.Enums
{
    public enum OrderStatusEnum
    {
    }

    public enum PaymentStatusEnum
    {
    }

    public enum TransactionTypeEnum
    {
    }
}
