/*
 * Each frame, pins this object to the role given through SetFollow, offset to one side or above
 * depending on the game mode.
 */
using UnityEngine;

public class HadFollow : MonoBehaviour
{
    int RoleR1R2;
    GameObject Role;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // SetFollow must run before the first Update, because Role is read here with no null
        // check.
        if(GameGlobal.GetInstance().GameMode>0)
        { 
            // In a mode above zero, role 1 gets this object 1.3 units to its left and any other
            // role 1.3 units to its right. In mode 0 it sits 0.5 right of and 1.2 above the role.
            if (RoleR1R2 == 1)
            {
                this.gameObject.transform.position = new Vector3(Role.transform.position.x - 1.3f,
                Role.transform.position.y, 0);
            }
            else
            {
                this.gameObject.transform.position = new Vector3(Role.transform.position.x + 1.3f,
                Role.transform.position.y , 0);
            }
        }
        else
        {
            this.gameObject.transform.position = new Vector3(Role.transform.position.x + 0.5f,
            Role.transform.position.y+1.2f, 0);
        }
    }

    public void SetFollow(int R1R2, GameObject go)
    {
        RoleR1R2 = R1R2;
        Role = go;
    }
}
