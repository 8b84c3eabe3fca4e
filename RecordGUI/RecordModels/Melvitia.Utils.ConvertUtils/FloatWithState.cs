namespace Melvitia.Utils.ConvertUtils
{
    /// <summary>
    /// State of a measured value. When it is not OK, the value holds the code of the state.
    /// </summary>
    public enum FloatStateEnum
    {
        OK,
        /// <summary>
        /// Valid is another name for OK. The two compare equal, and a switch cannot list both.
        /// </summary>
        Valid = OK,
        FTESensorType
    }

    /// <summary>
    /// Measured value with its state.
    /// </summary>
    public struct FloatWithState
    {
        public float Value { get; }
        public FloatStateEnum State { get; }

        /// <summary>
        /// State defaults to OK, so a bare value counts as valid.
        /// </summary>
        public FloatWithState(float value, FloatStateEnum state = FloatStateEnum.OK)
        {
            Value = value;
            State = state;
        }
    }
}
