/*
 * Loads recorded request and response pairs from an XML file so that a test run can replay them
 * instead of calling the service.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Xml.Serialization;

    internal sealed class RequestResponseReader<TRequest, TResponse>
    {
        private string type;

        public RequestResponseReader(string type)
        {
            this.type = type;
        }

        /// <summary>
        /// Returns null unless the PayPalProvider app setting is exactly File and the setting named
        /// by the type plus TestData points to an existing file; a file that cannot be read or
        /// deserialized also yields null.
        /// </summary>
        internal IList<RequestResponsePair<TRequest, TResponse>> Read()
        {
            var executiontype = ConfigurationManager.AppSettings["PayPalProvider"];
            
            if (string.IsNullOrEmpty(executiontype))
            {
                return null;
            }

            if (!"File".Equals(executiontype))
            {
                return null;
            }

            var filename = ConfigurationManager.AppSettings[type + "TestData"];
            
            if (string.IsNullOrEmpty(filename))
            {
                return null;
            }

            if (!File.Exists(filename))
            {
                return null;
            }

            object result = null;

            try
            {
                using (var reader = new StreamReader(filename, System.Text.Encoding.UTF8))
                {
                    // The serializer type must match the one the recorder writes, a list of pairs.
                    var serializer = new XmlSerializer(typeof(List<RequestResponsePair<TRequest, TResponse>>));
                    result = serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
            }

            return result as IList<RequestResponsePair<TRequest, TResponse>>;
        }
    }
}
