using UnityEngine;

//镜头挂载脚本
public class CameraFlow : MonoBehaviour
{
    public Transform target;//target是个变换组件，有局部或全局的概念
    private Vector3 offset;//脚本开始时小朋友和相机的位置差

    // Use this for initialization
    void Start()
    {
        // The offset is taken once, so the camera copies every later move of the target, including
        // z.
        offset = target.position - transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = target.position - offset;
    }
}
