namespace DORVOVIK.Mobile.Models
{
    /// <summary>
    /// The server's reply envelope: IsError, a message in Result, and the error message in
    /// ResponseException.
    /// </summary>
    public class ApiResult : ApiResult<string>
    {
        public ApiResult()
        {
        }

        public ApiResult(string errorMessage) : base(errorMessage)
        {
        }
    }

    /// <summary>
    /// The server's reply envelope with a typed Result.
    /// </summary>
    public class ApiResult<T>
    {
        public bool IsError { get; set; }
        public T Result { get; set; }
        public ApiException ResponseException { get; set; }

        public ApiResult()
        {
        }

        public ApiResult(string errorMessage)
        {
            IsError = true;
            ResponseException = new ApiException { ExceptionMessage = errorMessage };
        }
    }

    public class ApiException
    {
        public string ExceptionMessage { get; set; }
    }
}
