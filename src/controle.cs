using UnityEngine;

[System.Serializable]
public class controle : MonoBehaviour {


	private Animation animationHugo;

	// Use this for initialization
	public void Start () {
		
		//carregar o component de animation do player de hugo virtual
		animationHugo = GetComponent<Animation>();
		
	}
	
	// Update is called once per frame
	public void Update () {
	
	
		//Andando para a direita
        if(Input.GetKey (KeyCode.RightArrow)){
        	
			//play animaçao andando
        	animationHugo["HUGO-WALKCYCLE"].wrapMode = WrapMode.Loop ;
            // Right arrow walks +0.02 on z per frame and faces rotation 0, so speed depends on
            // frame rate.
            animationHugo.CrossFade("HUGO-WALKCYCLE");

			//girando Hugo para direção solicitada andar
			transform.rotation = Quaternion.Euler(0.0f, 0.0f , 0f);

			//movimentacao horizontal			
			float moveHorizontal = 	transform.position.z + 0.02f;

			// Vector3 is a copy, so the changed z only takes effect when assigned back to
			// position.
			Vector3 movement = transform.position;
			movement.z =  moveHorizontal ;
			
			transform.position = movement;
			
		}
		//Andando para a esquerda
		else if(Input.GetKey (KeyCode.LeftArrow)){
        	
		
			//play animaçao andando
        	animationHugo["HUGO-WALKCYCLE"].wrapMode = WrapMode.Loop ;
            animationHugo.CrossFade("HUGO-WALKCYCLE");

			//girando Hugo para direção solicitada andar
			transform.rotation = Quaternion.Euler(0.0f, -180.0f , 0f);

			//movimentacao horizontal			
			float moveHorizontal = 	transform.position.z - 0.02f;

			Vector3 movement = transform.position;
			movement.z =  moveHorizontal ;
			
			transform.position = movement;
			
        	
		}
		
		//Agachando-se
		else if(Input.GetKey (KeyCode.DownArrow)){
        	
			//play animação pra agachar
        	animationHugo["HUGO-AGACHANDO"].wrapMode = WrapMode.Loop ;
            animationHugo.CrossFade("HUGO-AGACHANDO");
			
		}
		
		//Pulando
		else if(Input.GetKey (KeyCode.UpArrow)){
        	
			//play animação pulando
        	animationHugo["HUGO-PULANDO"].wrapMode = WrapMode.Loop ;
            animationHugo.CrossFade("HUGO-PULANDO");
			
		}		

		//correndo a barra de espaço
		else if(Input.GetKey (KeyCode.Space)){
        	
			//play animação correndo
        	animationHugo["HUGO-RUNCYCLE_001"].wrapMode = WrapMode.Loop ;
            animationHugo.CrossFade("HUGO-RUNCYCLE_001");
			
		}
		
		else {
			// ClampForever holds the idle clip's last frame when no key is held; arrow keys take
			// priority in this order over crouch, jump and run.
			animationHugo["HUGO-PARADO"].wrapMode = WrapMode.ClampForever ;
			animationHugo.CrossFade("HUGO-PARADO");
		}
	
	}
	

	
}
