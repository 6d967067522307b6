/*
 * Component whose Unity lifecycle methods are all empty.
 */
using UnityEngine;

public class AddAmazonItems : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
