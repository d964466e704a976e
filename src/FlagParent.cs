/*
 * Runs one team's flag. Start dyes it with the team material and calls Return, which seats it on
 * its pedestal and registers it with that base's FlagBase. Each frame it follows its current
 * parent transform, shows its effect only while it has no parent, and hides according to the game
 * mode. Touching the other team's base trigger delivers it: a counter rises, Survival may end, and
 * the flag goes home.
 */
using UnityEngine;

public class FlagParent : MonoBehaviour
{
    public TeamType team;
    
    [SerializeField]
    private Transform pedestal;
    [SerializeField]
    private HUDFlags hudFlags;
    
    private GameObject _flagEffect, _flag;
    private MeshRenderer _renderer;
    private SphereCollider _collider;
    
    internal Vector3 position { get { return _tm.position; } }
    
    public bool onPedestal;
    
    private Transform _tm, _par;
    private Transform par { 
      get { return _par; }
      // Every reassignment clears onPedestal and snaps the local position to zero; a Big ship as
      // parent lifts the flag 4 units.
      set { _par = value; onPedestal = false;
            if (_par == null) return;
            transform.localPosition = Vector3.zero;
            offset = Vector3.zero;
            var ship = _par.gameObject.GetComponent<ShipBehaviour>();
            if (ship && ship.type == ShipType.Big)
                offset = new Vector3(0f, 4f, 0f);
      }
    }
    /// <summary>
    /// Static, so one delivery blocks deliveries of both flags for a second.
    /// </summary>
    public static float _cd = 0f;
    
    private Vector3 offset = Vector3.zero;
    
    public void Unparent() { par = null; }
    public void Parent(Transform t) { par = t; }
    
    void Start()
    {
        // position and Update read _tm, so both need Start to have run.
        _tm = transform;
        
        // The first child is the flag mesh and its first child the effect; a red flag, for
        // example, loads Materials/Red/Flag_diffuse.
        _tm.GetChild(0).renderer.material = (Material) Resources.Load("Materials/" 
            + (team == TeamType.Red ? "Red" : "Blue") + "/Flag_diffuse", typeof(Material));
        _flag = _tm.GetChild(0).gameObject;
        _flagEffect = _flag.transform.GetChild(0).gameObject;
        
        _renderer = GetComponent<MeshRenderer>();
        _collider = GetComponent<SphereCollider>();
        
        Return();
    }
    
    

    void Update() 
    {
        if (par)
            _tm.position = par.position + offset;
        
        // Only Unparent leaves par empty; on the pedestal par is the pedestal, so the effect shows
        // only for a dropped flag.
        _flagEffect.SetActive(par == null);
        
        // Deathmatch hides every flag. Survival hides only the red one.
        if (Game.gameMode == (int)ModeTypes.DeathMatch)
        {
            _renderer.enabled = false;
            _collider.enabled = false;
            _flag.SetActive(false);
        } 
        else if (Game.gameMode == (int)ModeTypes.Survival && team == TeamType.Red)
        {
            _renderer.enabled = false;
            _collider.enabled = false;
            _flag.SetActive(false);
        }
        else
        {
            _renderer.enabled = true;
            _collider.enabled = true;
            _flag.SetActive(true);
        }
    }

    void OnTriggerStay(Collider c)
    {
        // Only a FlagBase-tagged collider of the other team counts, and only once the shared
        // cooldown has passed.
        if (!c.CompareTag("FlagBase") || c.GetComponent<FlagBase>().team == team || DT._time < _cd) return;
        // && binds tighter than ||: a blue flag is refused while Game.BlueFlagCarrier is set and
        // on the blue team and Game.RedFlagCarrier is also set; the red case mirrors it with the
        // carriers swapped.
        if (team == TeamType.Blue && Game.BlueFlagCarrier 
            && Game.BlueFlagCarrier.team == TeamType.Blue 
            && Game.RedFlagCarrier != null || (team == TeamType.Red 
            && Game.RedFlagCarrier && Game.RedFlagCarrier.team == TeamType.Red 
            && Game.BlueFlagCarrier != null))
        {
            Debug.Log("если свой флаг украден - чужой флаг нельзя сдать");
            return;
        }
            
        if (team == TeamType.Blue)
        {
            Game.BlueFlagsCounter++;
            if (Game.gameMode == (int)ModeTypes.Survival) GameController.Instance.InvokeDelayedEnd();
            hudFlags.UpdateCounter(string.Empty);
        } 
        else if (team == TeamType.Red)
        {
            Game.RedFlagsCounter++;
            hudFlags.UpdateCounter(string.Empty);
            if (Game.gameMode == (int)ModeTypes.Survival) GameController.Instance.InvokeDelayedEnd();
        }
        
        _cd = DT._time + 1f;
        Sound.Play("EnemyFlagIsDeliveredSound");
        Console.Trace(team.ToArs() + " 军旗被上交了。");
        Return();
    }
    
    private bool AllShips(TeamType shipTeam)
    {
        // Starting at 1, i reaches 4 on the third ship of shipTeam, so this is true when the list
        // holds at least three such ships.
        int i = 1;
        
        for (int j = 0; j < Game.ShipsList.Count; j++)
        {
            var ship = Game.ShipsList[j]; 
            if(ship.team != shipTeam) continue;
            if (++i >= 4)
                return true;
        }
        return false;
    }

    private void ChangeTactics(TeamType shipTeam)
    {
        if (!AllShips(shipTeam)) return;
        
        AITactics tactics = Game.GetRandomTactics();
        int i = 1;
        
        for (int j = 0; j < Game.ShipsList.Count; j++)
        {
            ShipBehaviour ship = Game.ShipsList[j];
            if(ship.team != shipTeam) continue;
                
            // Ships of the team get indices 1, 2, 3 and so on in list order, each mapped to a role
            // by GetAIType.
            ship.OnTacticsChanged(GetAIType(tactics, i));
            i++;
        }
    }
    
    private void CheckIfCanSetTactics()
    {
        
    }
    
    internal static AIType GetAIType(AITactics tact, int i)
    {
        // Any index outside 1 to 4, and any other tactic, keeps BaseDefense.
        AIType k = AIType.BaseDefense;
        
        switch (tact)
        {
        // For example D2_A2 with i = 3 gives CaptureEnemy, while D1_A3 gives CaptureEnemy only at
        // i = 4 and D3_A1 at i = 3 and 4.
        case AITactics.D1_A3 : 
            if (i == 1) k = AIType.BaseDefense;
            else if (i == 2) k = AIType.BaseDefense;
            else if (i == 3) k = AIType.BaseDefense;
            else if (i == 4) k = AIType.CaptureEnemy;
            break;
        case AITactics.D3_A1 : 
            if (i == 1) k = AIType.BaseDefense;
            else if (i == 2) k = AIType.BaseDefense;
            else if (i == 3) k = AIType.CaptureEnemy;
            else if (i == 4) k = AIType.CaptureEnemy;
            break;
        case AITactics.D2_A2 : 
            if (i == 1) k = AIType.BaseDefense;
            else if (i == 2) k = AIType.CaptureEnemy;
            else if (i == 3) k = AIType.CaptureEnemy;
            else if (i == 4) k = AIType.CaptureEnemy;
            break;
        }
        
        Debug.Log(i + ", so gonna return " + k);
        return k;
    }
    
    public void Return()
    {
        // A blue flag clears Game.RedFlagCarrier and a red flag clears Game.BlueFlagCarrier.
        if (team == TeamType.Blue)
            Game.RedFlagCarrier = null;
        else
            Game.BlueFlagCarrier = null;
        
        par = pedestal;
        // The pedestal's parent needs a BaseCollider child with a FlagBase, else this throws.
        pedestal.parent.FindChild("BaseCollider").GetComponent<FlagBase>().flag = this;
        // Set after par because the par setter clears onPedestal.
        onPedestal = true;
    }
}
