/*
 * Contract for a task that reports loading and unpacking progress as floats, whether it is
 * complete, and a callback that receives the process.
 */
using System;

namespace TalteRel.common {
    public interface IProcess {
        float loadingProgress { get; }
        float unpackProgress { get; }

        Action<IProcess> onProcessComplete { get; }

        bool isComplete { get; }
    }
}
