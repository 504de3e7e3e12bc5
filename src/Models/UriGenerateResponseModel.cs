/*
 * Holds one URI string as the whole response body.
 */
namespace GALREVAN.NewsMng.Business.Models;

using System;
public class UriGenerateResponseModel
{
	public string Uri { get; set; }
}
