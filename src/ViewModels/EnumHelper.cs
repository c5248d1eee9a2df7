/*
 * Turns enum values into display text: a DescriptionAttribute on the enum member wins, and
 * otherwise the member name is split into lowercase words. GetAllValuesAndDescription pairs each
 * value of an enum type with that text as EnumValueDescription items, which suit list binding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace FileJuggler.ViewModels
{
	public static class EnumHelper
	{
		public static string GetDescription(Enum enumValue)
		{
		    // Looks up the field named after the value, so the attribute is read from that enum
		    // member only, without inherited attributes.
		    object[] attributes = enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

		    if(!attributes.Any())
            { 
                //Convert from pascalcase to "Words separted by space"
                var enumName = enumValue.ToString();
                string result=string.Empty;
                // Each uppercase letter after the first becomes a space plus its lowercase form,
                // so "FileName" becomes "File name"; the first letter keeps its case.
                for (int i = 0; i < enumName.Length; i++)
                {
                    if(i > 0 && char.IsUpper(enumName[i]))
                        result += (" " + enumName[i]).ToLower();
                    else
                        result += enumName[i];
                    }
                return result;
		    }

            return (attributes.First() as DescriptionAttribute).Description;
		}

        public static IEnumerable<EnumValueDescription> GetAllValuesAndDescription<EnumType>()
        {
            // Because this method uses yield, the check and the exception run only once
            // enumeration starts, not at the call.
            if (!typeof(EnumType).IsEnum)
                throw new ArgumentException("EnumType must be an Enumeration type");

            foreach (Enum item in Enum.GetValues(typeof(EnumType)))
                yield return new EnumValueDescription { Description = GetDescription(item), Value = item };
        }
    }

	public class EnumValueDescription
    {
        public object Value { get; set; }
        public object Description { get; set; }
    }
}
