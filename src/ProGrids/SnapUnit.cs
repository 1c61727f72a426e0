namespace ProGrids {
    /// <summary>
    /// Available unit types.
    /// </summary>
    public enum SnapUnit {
        /// <summary>
        /// An SI system unit of length. https://en.wikipedia.org/wiki/Metre
        /// </summary>
        Meter,

        /// <summary>
        /// An SI system unit of length, equal to 1/100th of one meter. https://en.wikipedia.org/wiki/Centimetre
        /// </summary>
        Centimeter,

        /// <summary>
        /// An SI system unit of length, equal to 1/1000th of one meter. https://en.wikipedia.org/wiki/Millimeter
        /// </summary>
        Millimeter,

        /// <summary>
        /// An Imperial unit of length, equal to 25.4 mm. https://en.wikipedia.org/wiki/Inch
        /// </summary>
        Inch,

        /// <summary>
        /// A distance equal to 12 inches. https://en.wikipedia.org/wiki/Foot_%28unit%29
        /// </summary>
        Foot,

        /// <summary>
        /// A distance equal to 3 feet, or 36 inches. https://en.wikipedia.org/wiki/Yard
        /// </summary>
        Yard,

        /// <summary>
        /// Parsec (parallax sec, symbol: pc) is a unit of length used in astronomy, roughly equal to 3.26 light-years
        /// </summary>
        Parsec
    }
}
