using UnityEngine;

public class SplashOnTap : MonoBehaviour
{
    public Splatter splatter;

    [SerializeField] private LayerMask splatterLayer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Tap();
    }

    // tap on the splatter layer instantiates a splatter
    void Tap()
    {
        if(Input.GetMouseButtonDown(0))
        {
            RaycastHit2D containerHit = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(Input.mousePosition), Mathf.Infinity, splatterLayer);

            if (containerHit.collider == null)
            {
                return;
            }
            if(containerHit.collider != null)
            {
                Instantiate(splatter, containerHit.point, Quaternion.identity);
            }
            
        }
    }
}
