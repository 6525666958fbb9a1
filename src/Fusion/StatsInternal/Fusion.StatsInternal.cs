/*
 * Defines what a stats view must offer: setup, layout calculation, refresh, plus Unity component
 * state.
 */
using System.Diagnostics.CodeAnalysis;
using Fusion;
using Fusion.Sockets;
using Fusion.StatsInternal;
using UnityEngine;
namespace Fusion.StatsInternal {
public interface IFusionStatsView
{
	void Initialize();

	void CalculateLayout();

	void Refresh();

	bool isActiveAndEnabled { get; }

	Transform transform { get; }
}
}
