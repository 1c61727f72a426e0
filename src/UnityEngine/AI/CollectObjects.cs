namespace UnityEngine.AI
{
    /// <summary>
    /// Method check to collect objects for building NavMesh.
    /// </summary>
    public enum CollectObjects
    {
        /// <summary>
        ///<para>Collect All Objects.</para>
        /// </summary>
        All,
        /// <summary>
        ///<para>Collect Volumes Object Only.</para>
        /// </summary>
        Volume,
        /// <summary>
        ///<para>Collect Children Object Only.</para>
        /// </summary>
        Children
    }

}
