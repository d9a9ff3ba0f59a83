/*
 * Checks an OrderLineItemSaveCommand with FluentValidation. It fails when ApplicationId or Actor
 * is null and checks no other property.
 */
using GALREVAN.BaseOrderService.Business;
using GALREVAN.Framework.ApiUtils.Authentication;
using FluentValidation;
using MediatR;

namespace GALREVAN.BaseOrder.Domain;


public class OrderLineItemSaveCommandValidator : AbstractValidator<OrderLineItemSaveCommand>
{

    public OrderLineItemSaveCommandValidator()
    {
        RuleFor(x => x.ApplicationId).NotNull();
        RuleFor(x => x.Actor).NotNull();
    }

}
