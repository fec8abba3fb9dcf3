namespace Salon
{
    /// <summary>
    /// One row of the report grids (sales summaries, clock-in, card, stock, Zeropay and birthday
    /// lists). Each window decides what its columns hold; the grids bind to them by name and the
    /// windows refresh the grid after changing a row. Column99 is the tick box of a row.
    /// </summary>
    public class ReportTemplate
    {
        public string Column00 { get; set; }
        public string Column01 { get; set; }
        public string Column02 { get; set; }
        public string Column03 { get; set; }
        public string Column04 { get; set; }
        public string Column05 { get; set; }
        public string Column06 { get; set; }
        public string Column07 { get; set; }
        public string Column08 { get; set; }
        public string Column09 { get; set; }
        public string Column10 { get; set; }
        public string Column11 { get; set; }
        public string Column12 { get; set; }
        public string Column13 { get; set; }
        public bool Column99 { get; set; }
    }
}
