namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// DomainCalculationElementExclude class
    /// </summary>
    public class DomainCalculationElementExclude
    {
        /// <summary>
        /// Gets or sets the domain ID to be excluded while calculations
        /// </summary>
        public string PrimaryElementId { get; set; }

        /// <summary>
        /// Gets or sets the dimension id
        /// </summary>
        public string DimensionId { get; set; }
        
        /// <summary>
        /// Gets or sets the domain Id.
        /// </summary>
        /// <value>
        /// The domain id.
        /// </value>
        public string DomainId { get; set; }
    }
}
