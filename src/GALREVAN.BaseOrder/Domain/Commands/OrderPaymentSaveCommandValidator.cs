/*
 * Checks an OrderPaymentSaveCommand with FluentValidation. It fails when ApplicationId or Actor is
 * null; amount, ids and string lengths are not checked here.
 */
using FluentValidation;
using MediatR;
using GALREVAN.Framework.ApiUtils.Authentication;
using GALREVAN.BaseOrderService.Business;

namespace GALREVAN.BaseOrder.Domain;



public class OrderPaymentSaveCommandValidator : AbstractValidator<OrderPaymentSaveCommand>
{

    public OrderPaymentSaveCommandValidator()
    {
        RuleFor(x => x.ApplicationId).NotNull();
        RuleFor(x => x.Actor).NotNull();
    }
}
