/*
 * Read-only indexed sequence with an indexer, a Length and enumeration.
 */
using System.Collections;
using System.Collections.Generic;

namespace OpenHardwareMonitor.Collections {
  public interface IReadOnlyArray<T> : IEnumerable<T> {
    T this[int index] { get; }

    int Length { get; }
  }
}
