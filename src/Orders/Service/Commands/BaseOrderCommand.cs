/*
 * Base for order commands, carrying the target application and the acting user.
 */
using GALREVAN.Framework.ApiUtils.Authentication;
using System;
using GALREVAN.BaseOrderService.Business;
namespace GALREVAN.BaseOrder.Domain;

public class BaseOrderCommand
{
    public Guid ApplicationId { get; set; }
    public RequestUser? Actor { get; set; }
}
