// Stand-in for the vendor framework's exceptions and the manager that turns them into data service faults.
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Linq;
using Personify.DataServices.Common.Interfaces;

namespace Personify.DataServices.Common.Exceptions
{
    public class BusinessException : Exception
    {
        public BusinessException(string message, string shortMessage) : base(message)
        {
            ShortMessage = shortMessage;
        }

        public string ShortMessage { get; private set; }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }

        public RuntimeException(string message, List<Exception> exceptions)
            : base(message ?? string.Join(Environment.NewLine, exceptions.Select(e => e.Message)), exceptions.FirstOrDefault())
        {
        }

        public RuntimeException(SaveEntityReturnType result) : this(null, result.Exceptions)
        {
        }
    }

    public static class ExceptionManager
    {
        public static DataServiceException CreateDataServiceException(Exception ex)
        {
            return ex as DataServiceException ?? new DataServiceException(500, ex.GetType().Name, ex.Message, "US-EN", ex);
        }

        public static BusinessException CreateBusinessException(SaveEntityReturnType result)
        {
            var issues = string.Join(Environment.NewLine, result.ValidationIssues);
            return new BusinessException(issues, issues);
        }

        public static BusinessException CreateBusinessException(string message, string shortMessage)
        {
            return new BusinessException(message, shortMessage);
        }
    }
}
