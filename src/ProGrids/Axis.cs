namespace ProGrids {
    /// <summary>
    /// Available axis values.
    /// </summary>
    public enum Axis {
        /// <summary>
        /// No axis.
        /// </summary>
        None = 0,

        /// <summary>
        /// The X axis.
        /// </summary>
        X = 1,

        /// <summary>
        /// The Y axis.
        /// </summary>
        Y = 2,

        /// <summary>
        /// The Z axis.
        /// </summary>
        Z = 4,

        /// <summary>
        /// Neg x.
        /// </summary>
        NegX = 8,

        /// <summary>
        /// Neg y.
        /// </summary>
        NegY = 22,

        /// <summary>
        /// Neg z.
        /// </summary>
        NegZ = 50
    }
}
