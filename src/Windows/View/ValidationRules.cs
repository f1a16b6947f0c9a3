using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using DnsClient;

namespace Brimeto.AuthAPI.View
{
    /// <summary>
    /// A required e-mail address, whose domain is not known to lack an MX record
    /// </summary>
    public class GenericEmailAddressValidationRule : ValidationRule
    {
        static readonly Regex EmailForm = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// Domains already looked up, and whether they have an MX record
        /// </summary>
        public static Dictionary<string, bool> DomainCache { get; } = new Dictionary<string, bool>();

        public static async Task<bool> CheckMX(string domain)
        {
            var result = await new LookupClient().QueryAsync(domain, QueryType.MX);
            return result.Answers.MxRecords().Any();
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var email = (value as string)?.Trim();
            if (string.IsNullOrEmpty(email)) return new ValidationResult(false, Texts.ValidationFieldIsRequired);
            if (!EmailForm.IsMatch(email)) return new ValidationResult(false, Texts.EmailInvalid);
            if (DomainCache.TryGetValue(email.Split('@')[1], out bool hasMX) && !hasMX) return new ValidationResult(false, Texts.EmailDomainInvalid);
            return ValidationResult.ValidResult;
        }
    }

    /// <summary>
    /// The e-mail address of the login form
    /// </summary>
    public class LoginEmailAddressValidationRule : GenericEmailAddressValidationRule
    {
    }

    /// <summary>
    /// A required token, of the form the server sends
    /// </summary>
    public class TokenValidationRule : ValidationRule
    {
        static readonly Regex TokenForm = new Regex(@"^[A-Za-z0-9]{4,64}$");

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var token = value as string;
            if (string.IsNullOrWhiteSpace(token)) return new ValidationResult(false, Texts.ValidationFieldIsRequired);
            if (!TokenForm.IsMatch(token)) return new ValidationResult(false, Texts.InvalidToken);
            return ValidationResult.ValidResult;
        }
    }
}
