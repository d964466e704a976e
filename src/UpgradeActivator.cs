/*
 * Shows on a ship model only the listed upgrade objects, coloring them with the team's material; a
 * null list leaves every object as it is.
 */
using UnityEngine;

public class UpgradeActivator : MonoBehaviour 
{
    [SerializeField]
    private GameObject[] Upgrades;


    public void SetActiveUpgrades(TeamType team ,UpgradeTypeEnum[] upgrades)
    {
        if(upgrades == null)
            return;

        // Any team other than Red, including NULL, loads the Blue material.
        Material select = (Material)Resources.Load("Up_Materials/" +"M_upgrade_" + (team == TeamType.Red ? "Red" : "Blue"), typeof(Material));
        for(int i = 0; i < Upgrades.Length; i++)
        {
            bool flag = false;

            for(int j = 0; j < upgrades.Length; j++)
            {
                // Slot i stands for the upgrade whose enum value is i, so StableTurbine (7)
                // toggles Upgrades[7].
                if(i == (byte)upgrades[j])
                    flag = true;
            }

            if(flag)
            {
                Upgrades[i].SetActive(true);
                Upgrades[i].transform.renderer.material = select;
            }
            else
            {
                Upgrades[i].SetActive(false);
            }
        }
    }
}
