/*
 * Data shapes for spin-wheel configurations read from the server's Spins JSON; each wheel holds
 * typed pie segments with values. A default set has free and premium wheels, both unable to spin,
 * with premium flagged.
 */
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAccountSpinConfigurationPie
{
    public string Type;
    public int Value;
}

public class PlayerAccountSpinConfiguration
{
    public int Target;
    public bool Premium;
    public bool CanSpin = false;
    public bool VideoSpinAvailable = false;
    public bool cancelled = false;
    public List<PlayerAccountSpinConfigurationPie> Pies;

    public PlayerAccountSpinConfiguration()
    {
        Pies = new List<PlayerAccountSpinConfigurationPie>();
    }
}

public class PlayerAccountSpinConfigurations
{
    public PlayerAccountSpinConfiguration Free;
    public PlayerAccountSpinConfiguration Premium;

    public PlayerAccountSpinConfigurations()
    {
        Free = new PlayerAccountSpinConfiguration();
        Premium = new PlayerAccountSpinConfiguration();
        Premium.Premium = true;
    }
}
