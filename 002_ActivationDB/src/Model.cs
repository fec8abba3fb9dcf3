using System;

namespace ActivationDB
{
    /// <summary>
    /// One row of the Models table, as ModelVM reads and writes it.
    /// </summary>
    public class Model
    {
        public Int64 ID { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Type { get; set; }
        public DateTime AddedDate { get; set; }
        public string Status { get; set; }
        public string Desc { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
