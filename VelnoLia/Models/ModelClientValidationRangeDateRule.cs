/*
 * Builds an MVC client-side validation rule of type rangedate whose min and max parameters carry
 * the date bounds as yyyy/MM/dd strings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Web.Mvc;

namespace VelnoLia.Models {
    public class ModelClientValidationRangeDateRule : ModelClientValidationRule {
        public ModelClientValidationRangeDateRule(string errorMessage, DateTime minValue, DateTime maxValue) {
            ErrorMessage = errorMessage;
            ValidationType = "rangedate";
            // The invariant culture keeps the slash separators fixed whatever the server's locale
            // is.
            ValidationParameters["min"] = minValue.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
            ValidationParameters["max"] = maxValue.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
        }
    }
}
