/*
 * Declares six date-part variables for text found in file contents. Each carries only a fixed Id
 * plus name, group and order attributes, and has no value logic of its own. Numbered 1 to 6 in
 * their group, they come before FileContentsRegexVariable at 10.
 */
using System;
using FileJugglerCore.Attributes;

namespace FileJugglerCore.Variables.FileContentsVariables
{
    // The parts of the first date in a file's text; the FileContents condition finds them.

    [ClassName("File contents: Date")]
    [ClassGroupName("File contents")]
    [ClassOrder(1)]
    public class FileContentsDateVariable : VariableInstance
    {
        public FileContentsDateVariable()
        {
            // Every instance of a class gets the same constant Id, so a value stored under it in a
            // file's VariableValues is found by any instance; the six ids must stay distinct and
            // unchanged.
            Id = new Guid("853a929e-7279-44ac-862c-8334ce4894e2");
        }
    }

    [ClassName("File contents: Day")]
    [ClassGroupName("File contents")]
    [ClassOrder(2)]
    public class FileContentsDayVariable : VariableInstance
    {
        public FileContentsDayVariable()
        {
            Id = new Guid("0f8c31a7-12a8-439d-8f68-0da15a8a73c8");
        }
    }

    [ClassName("File contents: Month")]
    [ClassGroupName("File contents")]
    [ClassOrder(3)]
    public class FileContentsMonthVariable : VariableInstance
    {
        public FileContentsMonthVariable()
        {
            Id = new Guid("cea3542f-7aaf-4575-ae07-92569e65628b");
        }
    }

    [ClassName("File contents: Month name")]
    [ClassGroupName("File contents")]
    [ClassOrder(4)]
    public class FileContentsMonthNameVariable : VariableInstance
    {
        public FileContentsMonthNameVariable()
        {
            Id = new Guid("0fb52957-ce53-4fc0-b60a-f4964d40c827");
        }
    }

    [ClassName("File contents: Year")]
    [ClassGroupName("File contents")]
    [ClassOrder(5)]
    public class FileContentsYearFourVariable : VariableInstance
    {
        /// <summary>
        /// Two classes hold the year, this one with four digits and the next with two, under
        /// separate ids.
        /// </summary>
        public FileContentsYearFourVariable()
        {
            Id = new Guid("87e937d9-c639-41f9-8d59-e9415c2f85ff");
        }
    }

    [ClassName("File contents: Year, two digits")]
    [ClassGroupName("File contents")]
    [ClassOrder(6)]
    public class FileContentsYearTwoVariable : VariableInstance
    {
        public FileContentsYearTwoVariable()
        {
            Id = new Guid("e757d924-15cb-4e28-8307-0cc16a4cd2f3");
        }
    }
}
