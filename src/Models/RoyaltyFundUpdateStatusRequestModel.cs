/*
 * Request body that carries only the new status of a royalty fund.
 */
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.NewsMng.Entities;
using System.Reflection.Metadata;

namespace GALREVAN.NewsMng.Business.Models
{
	public class RoyaltyFundUpdateStatusRequestModel
	{
		public StatusEnum StatusObj { get; set; }
	}
}
