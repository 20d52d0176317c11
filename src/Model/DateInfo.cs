/*
 * Plain data holder with a timestamp, separate year, month and day numbers, and a flag.
 */
using System;

namespace MiriNo.Model
{
    class DateInfo
    {
        public DateTime CreationDate { get; set; }
        public int year { get; set; }
        public int month { get; set; }
        public int day { get; set; }
        public bool isDateTaken { get; set; }
    }
}
