/*
 * One result record; setting ErrorMessage also copies that value into Message.
 */
namespace EvlaVik.MAPI.Mail
{
    public sealed class Response
    {
		private string errorMessage;

		public string ResponseCode { get; set; }
		public string ErrorMessage
		{
			get
			{
				return errorMessage;
			}
			set
			{
				errorMessage = value;
				Message = value;
			}
		}
		public string Message { get; set; }
		public string Tag { get; set; }
	}
}
