/*
 * Prints sample results of the helpers for 5 November 2024, a Tuesday. It shows the date's labels,
 * its week and quarter bounds and the trading day before it, then the price band, colour, volume
 * and file type figures for a basic price of 23400.
 */
using M.Common.Base;
using M.Common.Helpers;
using System;

namespace M.Common.Example
{
    public class Program
    {
        public static void Main()
        {
            var date = new DateTime(2024, 11, 5);
            Console.WriteLine("Date: " + date.ToString("dd/MM/yyyy") + " (" + DateTimeHelper.GetDayName(date) + ")");
            // Tuesday 5 November goes back to Monday 04/11/2024.
            Console.WriteLine("Start of week: " + DateTimeHelper.GetDateByType(BaseEnum.DateType.Week, date).ToString("dd/MM/yyyy"));
            Console.WriteLine("Quarter " + DateTimeHelper.GetQuarter(date) + " ends: " + DateTimeHelper.GetLastDateOfQuarter(date).ToString("dd/MM/yyyy"));
            // The result is strictly before the date, so this prints Monday 04/11/2024.
            Console.WriteLine("Last trading day before: " + DateTimeHelper.GetLastValidDayStock(date).ToString("dd/MM/yyyy"));

            double basicPrice = 23400;
            // A 7% band on 23400 gives 25000 and 21800; the third argument is 0 for the ceiling
            // and 1 for the floor.
            Console.WriteLine("Ceiling / floor of " + basicPrice + ": " + NumberHelper.GetFlooringCelling(basicPrice, 0.07, 0) + " / " + NumberHelper.GetFlooringCelling(basicPrice, 0.07, 1));
            Console.WriteLine("Colour of 24000: " + NumberHelper.GetStockColor(24000, 2.56, "HOSE", basicPrice));
            Console.WriteLine("Volume 2500000 in millions: " + NumberHelper.GetStockVolume(2500000));
            Console.WriteLine("Content type of report.pdf: " + FileHelper.GetContenTypeFile("report.pdf"));
        }
    }
}
