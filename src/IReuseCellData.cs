/*
 * Data for a reusable cell exposes a single read-write integer index.
 */
using UnityEngine;

public interface IReuseCellData
{
    int Index { get; set; }
}
