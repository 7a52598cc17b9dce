using System.Collections.Generic;

namespace TaldaRio.UI.UITypes
{
    /// <summary>
    /// Anything that takes part in a container's input pass: handlers are asked in descending input
    /// order, and a handler that returns true for a held touch consumes it.
    /// </summary>
    public interface IInputHandler
    {
        bool HandleInput(InputData inputData);
        int GetInputOrder();
    }
}
