namespace VelnoLia.Utilities.Reporting
{
    /// <summary>The JSON answer of an ajax post.</summary>
    public class ajaxResult<T>
    {
        public ajaxResult(T success)
        {
            Success = success;
        }

        public T Success { get; }
    }

    /// <summary>The JSON answer of an ajax post, with a message.</summary>
    public class ajaxResult<T1, T2> : ajaxResult<T1>
    {
        public ajaxResult(T1 success, T2 message) : base(success)
        {
            Message = message;
        }

        public T2 Message { get; }
    }
}
