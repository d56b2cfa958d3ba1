/*
 * Exception raised with a message that names a service missing from the dependency injection
 * container.
 */
using System;

namespace Nortevan.PhoneApp.Exceptions
{
    public class RequiredServiceNotFoundException : Exception
    {
        public RequiredServiceNotFoundException(string serviceName) : base($"{serviceName} was not found in DI container.")
        {
        }
    }
}
