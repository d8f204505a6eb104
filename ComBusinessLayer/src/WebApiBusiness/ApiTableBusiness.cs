/*
 * Implements IApiTableBusiness with no fields, so instances hold no state.
 */
using ComBusinessLayer.IWebApiBusiness;


namespace ComBusinessLayer.WebApiBusiness
{
	public class ApiTableBusiness : IApiTableBusiness
	{

		/// <summary>
		/// Empty body: construction does no work and cannot fail.
		/// </summary>
		public ApiTableBusiness()
		{




		}

	}



}
