/*
 * Serializable records describing the outcome of a call: FunctionResult carries a success flag
 * fixed at construction, an optional ErrorResult with a user-facing message and exception, and an
 * optional MethodInvocation naming the method with its parameter names and values.
 */
using System;

namespace Belmebex.GlobalUtil
{
    [Serializable]
    public class MethodInvocation
    {
        public string MethodName;
        public object[] ParamValues;
        public string[] ParamNames;
    }

    [Serializable]
    public class ErrorResult
    {
        public string MsgUserFriendly;
        public Exception Exception;

        public ErrorResult()
        {
        }

        public ErrorResult(string msgUserFriendly, Exception exception)
        {
            this.MsgUserFriendly = msgUserFriendly;
            this.Exception = exception;
        }

        public ErrorResult(string msgUserFriendly)
        {
            this.MsgUserFriendly = msgUserFriendly;
        }
    }

    [Serializable]
    public class FunctionResult
    {
        private bool _success;

        public ErrorResult ErrorResult;
        public MethodInvocation MethodInvocation;

        /// <summary>
        /// Read-only: _success is set only by the constructors.
        /// </summary>
        public bool Succes
        {
            get { return _success; }
        }

        public FunctionResult(bool success)
        {
            _success = success;
        }

        public FunctionResult(bool success, ErrorResult errorResult, MethodInvocation methodInvocation)
        {
            _success = success;
            this.ErrorResult = errorResult;
            this.MethodInvocation = methodInvocation;
        }

        public FunctionResult(bool success, ErrorResult errorResult)
        {
            _success = success;
            this.ErrorResult = errorResult;
            // Unlike the one-argument constructor, which leaves both fields null, this one always
            // supplies an empty MethodInvocation.
            this.MethodInvocation = new MethodInvocation();
        }
    }
}
