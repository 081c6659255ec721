/*
 * Spawns the prefab for a monster type and evolution stage at a given position with no rotation;
 * Hero_Script and Menu_Script call it and then position or parent the result themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainCamera_Script : MonoBehaviour
{
    public GameObject Background;
    public GameObject Egg1, Egg2, Egg3;
    public GameObject Monster1a, Monster2a, Monster3a;
    public GameObject Monster1b, Monster2b, Monster3b;
    public GameObject Monster1c, Monster2c, Monster3c;
  



    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject GenerateMonster(int type, int evol, Vector3 pos)
    {

        GameObject temp;

        // Type 1 and 2 select their own prefab sets; every other type value falls through to the
        // third set.
        if (type == 1)
        {
          

            // Stage 0 is the egg, 1 the first form, 2 the second, and any other value the final
            // form.
            if (evol == 0)
            {
                temp = (GameObject) Instantiate(Egg1, pos, Quaternion.identity);
            }
            else if (evol == 1)
            {
                temp =  (GameObject)Instantiate(Monster1a, pos, Quaternion.identity);
            }
            else if (evol == 2)
            {
                temp = (GameObject)Instantiate(Monster1b, pos, Quaternion.identity);
            }
            else
            {
                temp = (GameObject)Instantiate(Monster1c, pos, Quaternion.identity);
            }

        }
        else if (type == 2)
        {

           
            if (evol == 0)
            {
                temp = (GameObject)Instantiate(Egg2, pos, Quaternion.identity);
            }
            else if (evol == 1)
            {
                temp = (GameObject)Instantiate(Monster2a, pos, Quaternion.identity);
            }
            else if (evol == 2)
            {
                temp =  (GameObject)Instantiate(Monster2b, pos, Quaternion.identity);
            }
            else
            {
                temp =  (GameObject)Instantiate(Monster2c, pos, Quaternion.identity);
            }
        }
        else
        {

        
            if (evol == 0)
            {
                temp =  (GameObject)Instantiate(Egg3, pos, Quaternion.identity);
            }
            else if (evol == 1)
            {
                temp =  (GameObject)Instantiate(Monster3a, pos, Quaternion.identity);
            }
            else if (evol == 2)
            {
                temp =  (GameObject)Instantiate(Monster3b, pos, Quaternion.identity);
            }
            else
            {
                temp =  (GameObject)Instantiate(Monster3c, pos, Quaternion.identity);
            }
        }

        return temp;
    }

}
