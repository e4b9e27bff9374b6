require 'canvas'
CANVAS::Session.open do |session|
config = session.parse_config(ARGV[0])
session.shared_workdir = config['shared_workdir']
component0 = session.create_component('converter')
component1 = session.create_component('checker')
component0['input'] = config['inputfile1']
component0['tolerance'] = '0.01'
component0['Process'].add 'Heal', {
'gap' => '0.5',
'mode' => 'auto'
}
component0.execute
component1['model'] = component0['output']
component1['level'] = 'strict'
component1.execute
component1.copy_result_to(config['outputdir'])
end
